namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Kind of an order discount row; the member name is what orderdiscounts.DiscountType stores.
    /// </summary>
    public enum OrderDiscountsTypeEnum
    {
        POINT
    }
}
