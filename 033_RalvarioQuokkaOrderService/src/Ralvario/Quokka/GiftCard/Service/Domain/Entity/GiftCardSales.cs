using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.GiftCard.Service.Domain.Entity
{
    /// <summary>
    /// One payment line of a gift card sale; a card paid with several tenders has one row per
    /// tender, all with the same GiftCardID.
    /// </summary>
    [TableName("giftcardsales")]
    public class GiftCardSales : AbstractBaseEntity
    {
        [IdField]
        public string GiftCardID { get; set; }

        /// <summary>
        /// Card value, excluding tax.
        /// </summary>
        public decimal CardAmount { get; set; }

        public DateTime SalesDate { get; set; }

        public DateTime ExpireDate { get; set; }

        /// <summary>
        /// What the customer paid with this tender.
        /// </summary>
        public decimal PaidAmount { get; set; }

        public decimal Change { get; set; }

        public string PaymentMethod { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }

        public int Uploaded { get; set; }

        public decimal Surcharge { get; set; }

        public string EFTPOSNote { get; set; }

        /// <summary>
        /// Fraction taken off the card value by the sale price; not stored.
        /// </summary>
        public decimal Discount { get; set; }
    }
}
