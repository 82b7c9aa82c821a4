namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums
{
    /// <summary>
    /// 接单餐别: meal type of an online order (ReceiveOrderInfoDTO.MealType, OrderBriefInfoDTO.MealType).
    /// </summary>
    public enum MealTypeEnum
    {
        DINEIN = 1,
        TAKEAWAY = 2,
        PICKUP = 3,
        DELIVERY = 4,
    }
}
