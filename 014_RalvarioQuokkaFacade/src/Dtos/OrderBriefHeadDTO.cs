/*
 * Extends the simple order head with discount, promotion and redemption totals and a payment
 * status. These values are only stored here; none of the formulas in the field comments are
 * computed in this class.
 */
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class OrderBriefHeadDTO : OrderSimpleHeadDTO
    {
        //订单总计:包含全单折扣
        public decimal FullTotalAmount { get; set; }

        //整单所有单品（不含赠品）的折扣之和
        public decimal ItemDiscount { get; set; }

        //总折扣： ItemDiscount + 全单折扣
        public decimal TotalDiscount { get; set; }

        //整单单品（不含赠品）的兑换金额
        public decimal ItemExchangeRedeemPoints { get; set; }

        //订单促销金额
        public decimal FullPromotionAmount { get; set; }

        //优惠率： (ItemDiscount + 全单折扣 ) / FullTotalAmount
        public decimal DiscountRate { get; set; }

        public OrderPaymentStatusEnum PaymentStatus { get; set; }
    }
}
