/*
 * One order line for a coupon check; unlike PosOrderSettlementMenuCommand, its orderTime is a long
 * rather than a DateTime.
 */
namespace Ralvario.Quokka.Crm.Service.Queries
{
    public class CouponRightMenu
    {
        public string itemGroup  { get; set; }//*菜单分类
        public string itemCategory  { get; set; }//* 菜单父分类
        public string itemCode  { get; set; }//* 菜单子类， 通常为菜单的菜品号
        public int amount  { get; set; }//* 明细总金额
        public decimal itemNumber  { get; set; }//* 菜品数量
        public long orderTime  { get; set; }//* 点单时间
    }
}
