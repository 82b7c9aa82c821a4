/*
 * Plain data holders for invoice pushing, with no logic in any class. InvoiceMainDTO is the header
 * with amounts and charges, and it owns lists of InvoiceItemDTO lines and InvoiceMainPayDTO
 * payments. Each line may carry XeroInvoiceItemTrackingReq entries. PushRecordDTO records one push
 * attempt with its request JSON, received data and third-party status, and it can nest a second
 * record in PayDto. XeroInvoiceDTO pairs an id and OriBuzId with a message. All amounts are
 * decimal and all dates are strings.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.DataSync.Service.Domain.Dtos
{
    public class InvoiceItemDTO
    {
        public string ItemCode { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitAmount { get; set; }
        public string ThirdAccountCode { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal LineAmount { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal DiscountAmount { get; set; }

        public string Category { get; set; }

        public string CategoryCode { get; set; }

        public string CategoryAccountCode { get; set; }

        /// <summary>
        /// Unlike its neighbours this is a public field, not a property, which matters to any
        /// mapper that reads properties only.
        /// </summary>
        public List<XeroInvoiceItemTrackingReq> XeroTrackings;

    }

    public class InvoiceMainDTO
    {
        public string OriBuzId { get; set; }
        public string CustomerCode { get; set; }
        public string ReferenceSn { get; set; }
        /// <summary>
        /// These dates are plain strings, and this class enforces no format on them.
        /// </summary>
        public string InvoiceDate { get; set; }
        public string DueDate { get; set; }
        public string Note { get; set; }
        public string ExpectedPaymentDate { get; set; }
        public string PlannedPaymentDate { get; set; }
        public decimal SerciveFee { get; set; }
        public decimal Tips { get; set; }
        public decimal Amount { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal Gst { get; set; }
        public decimal ServiceCharge { get; set; }
        public decimal Surcharge { get; set; }
        public decimal DollarDiscount { get; set; }
        public decimal OtherCharge { get; set; }
        public bool PriceIncloudsGst { get; set; }
        public decimal VoucherAmount { get; set; }
        public decimal RedeemPoints { get; set; }
        public decimal TotalRedeemPoints { get; set; }
        public decimal PackageCharge { get; set; }
        public decimal SpecialCharge { get; set; }
        public string OperateBy { get; set; }
        /// <summary>
        /// Neither list has an initializer, so a newly built instance holds null in SubItems and
        /// Pays until they are assigned.
        /// </summary>
        public List<InvoiceItemDTO> SubItems { get; set; }

        public List<InvoiceMainPayDTO> Pays { get; set; }

    }

    public class InvoiceMainPayDTO
    {
        public int PushType { get; set; }

        public int NormalPay { get; set; }
        public string BuzPayType { get; set; }
        public string BuzPayName { get; set; }

        public decimal Amount { get; set; }
        public string ThirdPaymentId { get; set; }
    }

    public class PushRecordDTO 
    {
        public long Id { get; set; }
        public int SourceType { get; set; }
        public int OptionType { get; set; }
        public int PushType { get; set; }
        public int BuzType { get; set; }
        public string BuzDate { get; set; }
        public long DataMainId { get; set; }
        public string BatchNo { get; set; }

        public string ThirdStatus { get; set; }
        public string ReceivedData { get; set; }
        public string RequestJson { get; set; }
        public string PushDate { get; set; }
        public string Msg { get; set; }

        /// <summary>
        /// Nests another record of the same type. It is null unless set, and nothing here limits
        /// how deep the nesting goes.
        /// </summary>
        public PushRecordDTO PayDto { get; set; }
    }



    public class XeroInvoiceDTO
    {
        public long Id { get; set; }
        public string OriBuzId { get; set; }
        public string Msg { get; set; }
    }
}
