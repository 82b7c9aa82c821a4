namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// Which of a multi-price menu item's prices an order line uses, stored as an int in
    /// PriceSelect: 0 is the base price and 1 to 3 the numbered prices (MemberPrice1..3,
    /// SubDescription1..3).
    /// </summary>
    public enum OrderItemPriceSelectEnum
    {
        Price1 = 0,
        Price2 = 1,
        Price3 = 2,
        Price4 = 3
    }
}
