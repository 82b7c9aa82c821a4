/*
 * Numeric codes 0 to 10 identify where an order came from; the values are explicit, so each name
 * keeps its number even if members are reordered.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums
{
    /// <summary>
    /// 订单双线类型枚举 与主平台枚举保持一致
    /// </summary>
    public enum OrderSourceTypeEnum
    {
        PC = 0,
        RALVARIO_APP = 1,
        RALVARIO_RETAIL_H5 = 2,
        RALVARIO_H5 = 3,
        COOPERATOR_MT = 4,
        QROnlineOrder = 5,
        UBER = 6,
        EASI = 7,
        DELIVERECT = 8,
        THIRD_PARTY = 9,
        PANDA = 10,
    }
}
