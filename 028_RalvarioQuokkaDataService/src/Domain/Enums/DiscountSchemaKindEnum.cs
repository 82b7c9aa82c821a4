namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Discount kinds: a rate on the whole order, an amount off the whole order, or a rate on single
/// items.
/// </summary>
public enum DiscountSchemaKindEnum
{
    /// <summary>
    /// 整单打折
    /// </summary>
    OrderDiscountRate = 0,

    /// <summary>
    /// 整单折扣金额
    /// </summary>
    OrderDollarDiscount = 1,

    /// <summary>
    /// 单品打折
    /// </summary>
    ItemDiscountRate = 2
}
