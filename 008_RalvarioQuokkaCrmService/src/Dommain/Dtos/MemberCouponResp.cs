/*
 * A member's coupon with type, status and optional thresholds, plus where and when it applies:
 * target items, hour and minute windows and weekdays. MinConsumeAmount, DiscountVolume,
 * AvailStartTime and AvailEndTime are nullable, so consumers must check for missing values before
 * they compare or compute with them.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class MemberCouponResp
    {
        public string CouponId { get; set; }
        public string MerchantId { get; set; }
        public string CouponName { get; set; }
        public int CouponType { get; set; }
        public int? MinConsumeAmount { get; set; }
        public int? DiscountVolume { get; set; }
        public int CouponStatus { get; set; }
        public string CouponDesc { get; set; }
        public string AvailablePeriod { get; set; }
        public int AvailableDays { get; set; }
        public long? AvailStartTime { get; set; }
        public long? AvailEndTime { get; set; }
        public string CouponAvailableDesc { get; set; }
        public List<ScopeTargetResp> TargetList { get; set; }
        public List<ScopeTimeResp> TimeList { get; set; }
        public List<ScopeWeekResp> WeekList { get; set; }
    }
}
