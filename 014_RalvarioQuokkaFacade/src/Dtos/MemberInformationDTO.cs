/*
 * Full member profile for one customer: identity and contact details, grade codes and names, point
 * and card balances, a coupon count, an optional redeem rule, and lists of coupons, exchange rules
 * and addresses.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MemberInformationDTO
    {
        public string CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string MemberCode { get; set; }

        public string Region { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        public string GradeCode { get; set; }

        public string GradeName1 { get; set; }

        public string GradeName2 { get; set; }

        public string HardwareCode { get; set; }

        /// <summary>
        /// Points are an int and the card balance a decimal, so only the card balance can hold
        /// cents.
        /// </summary>
        public int PointBlance { get; set; }

        public decimal CardBlance { get; set; }

        /// <summary>
        /// A stored count kept separately from CouponList. Nothing in this class keeps the two in
        /// step.
        /// </summary>
        public int CouponCount { get; set; }

        public DateTime? Birthday { get; set; }

        public bool IsActive { get; set; }

        public string Notes { get; set; }

        public int? PointModeType { get; set; }

        public string GuestAddress { get; set; }

        public string Gender { get; set; }

       	/// <summary>
       	/// Nullable, so a member without a default discount reads as null, not 0.
       	/// </summary>
       	public decimal? DefaultDiscount { get; set; }

        /// <summary>
        /// A single nested rule that is null when not sent. The lists below may likewise be null or
        /// empty.
        /// </summary>
        public RedeemRuleDTO RedeemRule { get; set; }

        public IList<MemberCouponDTO> CouponList { get; set; }

        public IList<ExchangeRuleDTO> ExchangeRules { get; set; }

        public IList<CustomerAddressDTO> CustomerAddresses { get; set; }

        public long GuestId { get; set; }
        public bool EnableAccountSales { get; set; }
    }
}
