using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class EftRefundReq
    {
        public string OrderNo { get; set; }
        public string MachineID { get; set; }
        public string OpName { get; set; }
        /// <summary>
        /// Amount and RefundGst are decimals, unlike the int cent fields on EftPurchaseRequest.
        /// Mind the type when moving values between them.
        /// </summary>
        public decimal Amount { get; set; }
        public int RefundIDNo { get; set; }
        public string Notes { get; set; }
        public decimal RefundGst { get; set; }
        public int Seq { get; set; }

        /// <summary>
        /// Starts true whenever it is not supplied, including on deserialization without this
        /// field.
        /// </summary>
        public bool IsNewRequest { get; set; } = true;

        /// <summary>
        /// Generate new uuid when new request called.
        /// </summary>
        [Obsolete("No use")]
        public string TransactionId { get; set; }

        /// <summary>
        /// UUID temporarily
        /// </summary>
        [Obsolete("No use")]
        public string SessionId { get; set; }

        /// <summary>
        /// OrderNo + seq when refund failed.
        /// </summary>
        public string PosRefOrderNo { get; set; }
    }
}
