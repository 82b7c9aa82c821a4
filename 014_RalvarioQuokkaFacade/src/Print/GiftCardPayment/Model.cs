/*
 * Plain property holders for a printed gift card payment: one record per card, with PayBy listing
 * the method-and-amount entries that paid for it.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Newtonsoft.Json;

namespace Ralvario.Quokka.Facade.Print.GiftCardPayment
{
    public class GiftCardPaymentMethodOutData
    {
        public string PaymentMethod { get; set; }
        public decimal Amount { get; set; }
    }
    public class GiftCardPaymentOutData
    {
        public string CardCode { get; set; }
        /// <summary>
        /// Each entry pairs a payment method name with an amount.
        /// </summary>
        public List<GiftCardPaymentMethodOutData> PayBy { get; set; }
        public decimal GiftCardAmount { get; set; }
        public decimal Amount { get; set; }
        public DateTime PaymentTime { get; set; }
        public string Opreater { get; set; }
        public string MachineID { get; set; }
        /// <summary>
        /// ExpireTime is nullable, so a record can carry no expiry.
        /// </summary>
        public  DateTime? ExpireTime { get; set; }
        public decimal ChangeAmount { get; set; }


    }
}
