/*
 * Coupon found valid in a discount check, with a decimal value, long availability bounds, a target
 * list, an int PrivilegeAmount and availability text. Unlike MemberCouponResp, its CouponId is a
 * long and its bounds are not nullable.
 */
using System.Collections.Generic;
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ValidDiscountCouponResp
    {
        public long CouponId { get; set; }//* 优惠券ID
        public int CouponType { get; set; }//* 优惠券类型 1：代金券，3:折扣券
        public decimal CouponValue { get; set; }//* 优惠券值
        public long AvailableStartTime { get; set; }//* 可用开始日期
        public long AvailableEndTime { get; set; }//* 可用结束日期
        public List<ValidDiscountCouponTargetResp> TargetList { get; set; }
        public int PrivilegeAmount { get; set; }
        public string CouponAvailableDesc { get; set; }
    }
}
