/*
 * Names the category a Xero mapping is filed under, numbered 1 to 7, so the enum's default 0 names
 * none.
 */
namespace Ralvario.Quokka.Common.Enums.Xero
{
    /// <summary>
    /// 分类（收入，支付，折扣，采购，开支，损赠，运营成本）
    /// </summary>
    public enum XeroMappingCategoryEnum
    {
        Income = 1,
        Payment = 2,
        Discount = 3,
        Purchase = 4,
        Expense = 5,
        Wastage = 6,
        OperatingCost = 7,
    }
}
