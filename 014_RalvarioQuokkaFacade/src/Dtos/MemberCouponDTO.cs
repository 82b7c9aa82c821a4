/*
 * Describes one coupon held by a member: its type and status codes, discount figures, validity
 * window and text, and three lists that scope it by target, time slot and weekday.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Product.Service.Domain;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MemberCouponDTO
    {
        public string CouponId { get; set; }

        public string MerchantId { get; set; }

        public string CouponName { get; set; }

        public int CouponType { get; set; }

        /// <summary>
        /// Nullable ints, so a coupon with no minimum spend or discount figure carries null rather
        /// than 0.
        /// </summary>
        public int? MinConsumeAmount { get; set; }

        public int? DiscountVolume { get; set; }

        public int CouponStatus { get; set; }

        public string CouponDesc { get; set; }

        public string AvailablePeriod { get; set; }

        public int AvailableDays { get; set; }

        /// <summary>
        /// Unlike the profile and table DTOs, these dates have no per-property converter attached.
        /// </summary>
        public DateTime? AvailStartTime { get; set; }

        public DateTime? AvailEndTime { get; set; }

        public string CouponAvailableDesc { get; set; }

        /// <summary>
        /// Each scope list is null when its key is absent, which callers have to tell apart from an
        /// empty list.
        /// </summary>
        public IList<ScopeTargetDTO> TargetList { get; set; }

        public IList<ScopeTimeDTO> TimeList { get; set; }

        public IList<ScopeWeekDTO> WeekList { get; set; }
    }
}
