/*
 * One target a coupon applies to, where TargetType holds its codes as strings and so must be
 * compared as text.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ValidDiscountCouponTargetResp
    {
        public string TargetType { get; set; }//*品牌（4000200），菜单类型（4000201），单品（4001000）
        public string TargetCode { get; set; }//* 可用的品牌code. 可用的菜单类型code..可用的单品code
        public string TargetName { get; set; }//* 可用的品牌名称.可用的菜单类型名称..可用的单品名称
    }
}
