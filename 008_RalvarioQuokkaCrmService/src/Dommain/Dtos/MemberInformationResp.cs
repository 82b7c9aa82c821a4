/*
 * Member profile with identity and contact data, grade, int points, balance and coupon count,
 * active flag and notes, plus redeem rule, default discount, coupon and exchange rule lists and
 * the linked guest. CustomerId is a string here while other types use long, and Birthday is a
 * nullable long.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class MemberInformationResp 
    {
        public string CustomerId { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string CustomerName { get; set; }        
        public string Region { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        public string MemberCode { get; set; }
        public string GradeCode { get; set; }
        public string GradeName1 { get; set; }
        public string GradeName2 { get; set; }
        public int Points { get; set; }
        public int Balance { get; set; }
        public int CouponCount { get; set; }
        public long? Birthday { get; set; }
        public bool IsActive { get; set; }
        public string Notes { get; set; }
        public int? PointModeType { get; set; }//* 会员系统积分模式：1=点击，2=积分模式
        public RedeemRuleResp RedeemRule { get; set; }
        /// <summary>
        /// 硬件ID
        /// </summary>
        public string HardwareCode { get; set; }
        /// <summary>
        /// Nullable, so a missing default discount stays distinct from a zero discount.
        /// </summary>
        public decimal? DefaultDiscount { get; set; }
        public List<MemberCouponResp> CouponList { get; set; }
        public List<ExchangeRuleResp> ExchangeRules { get; set; }
        public MemberGuestInfoDTO GuestsInfo { get; set; }

    }
}
