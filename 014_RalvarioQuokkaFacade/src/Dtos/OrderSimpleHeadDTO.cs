/*
 * A flat property bag of an order's header for a list, with no logic. Money fields are decimals,
 * optional times are nullable and identifiers are strings. The two payment status fields hold the
 * same kind of value in different types, so callers compare them through the enum's numbers.
 */
using System;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One row of an order list (search results, hold orders). PaymentStatus is the list status as
    /// an int (paid, unpaid or cancelled); ActPaymentStatus keeps the order's own payment status.
    /// </summary>
    public class OrderSimpleHeadDTO
    {
        public string OrderNo { get; set; }

        public DateTime OrderDate { get; set; }

        public string TableNo { get; set; }

        public int Persons { get; set; }

        public int Kids { get; set; }

        public decimal Amount { get; set; }

        public decimal GST { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal Tips { get; set; }

        public decimal ServiceCharge { get; set; }

        public decimal OtherCharge { get; set; }

        public decimal Surcharge { get; set; }

        public decimal DeliveryFee { get; set; }

        public decimal SaleTotalAmount { get; set; }

        public decimal SaleAmount { get; set; }

        public string InvoiceNo { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }

        public OrderTypeEnum OrderType { get; set; }

        public SourceKindEnum SourceKind { get; set; }

        public bool Credit { get; set; }

        public bool OrderPrinted { get; set; }

        public string MemberID { get; set; }

        public string CustomerName { get; set; }

        public string CustomerTelephone { get; set; }

        public string CustomerAddress { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Null when the order carries no due time.
        /// </summary>
        public DateTime? DueTime { get; set; }

        /// <summary>
        /// 订单管理保留单到这个时间
        /// </summary>
        public DateTime? HoldTime { get; set; }

        public string OnlineOrderId { get; set; }

        public string Channel { get; set; }

        public string ChannelOrderDisplayId { get; set; }

        public string TeamNo { get; set; }

        /// <summary>
        /// 列表支付状态（OrderPaymentStatusEnum 的值）
        /// </summary>
        public int PaymentStatus { get; set; }

        /// <summary>
        /// Typed as the enum, whereas PaymentStatus holds that enum's value as an int.
        /// </summary>
        public OrderPaymentStatusEnum ActPaymentStatus { get; set; }
    }
}
