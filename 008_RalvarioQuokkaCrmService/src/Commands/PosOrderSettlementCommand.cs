/*
 * Settlement record for a member's order: totals, the parts covered by balance, discount, points,
 * exchange, coupon, gift card and ignored amounts, and the operator, plus menu lines and payment
 * lines. Amounts are ints and payTime is a long, while the nested payment items use DateTime for
 * paidAt.
 */
using System.Collections.Generic;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosOrderSettlementCommand
    {
        public string branchId { get; set; }
        public string merchantId { get; set; }
        public long customerId { get; set; }
        public string memberCode { get; set; }
        public string orderNo { get; set; }
        public string onlineOrderId { get; set; }
        public int totalAmount { get; set; }
        public int realPaidAmount { get; set; }
        public long payTime { get; set; }
        public int useBalanceAmount { get; set; }
        public int discountAmount { get; set; }
        public int cashReliefAmount { get; set; }
        public int redeemPoint { get; set; }
        public int redeemPointEqAmount { get; set; }
        public int exchangeUsePoint { get; set; }
        public int exchangeEqAmount { get; set; }
        /// <summary>
        /// useCouponId is a long, which matches ValidDiscountCouponResp.CouponId but not the string
        /// couponId in PosCoupndRefundCommand.
        /// </summary>
        public long useCouponId { get; set; }
        public int ignoreAmount { get; set; }
        public string operateBy { get; set; }
        public string giftCardCode { get; set; }//* 礼品卡抵扣编号
        public int giftCardUseAmount { get; set; }//* 礼品卡抵扣金额
        public int pointMultiplierAmount { get; set; }//* 积分倍增金额
        public bool pointMultiplierEnable { get; set; }//* 如果积分兑换时，是否需要金额积分倍增?

        public List<PosOrderSettlementMenuCommand> payOrderMenuList { get; set; }
        public List<PosOrderPaymentItemCommand> paymentItemList { get; set; }
    }
}
