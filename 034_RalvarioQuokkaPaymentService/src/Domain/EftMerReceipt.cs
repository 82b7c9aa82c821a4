/*
 * Stores merchant receipt text for an EFTPOS transaction in eftmerreceipt, and defines the request
 * used to reprint a receipt.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    [TableName("eftmerreceipt")]
    public class EftMerReceipt : AbstractBuzIdEntity
    {
        /// <summary>
        /// CreateAt is stamped with DateUtils.LocalTime at construction.
        /// </summary>
        public EftMerReceipt()
        {
            CreateAt = DateUtils.LocalTime;
        }

        public EFTPOSTypeEnum EFTPOSType { get; set; }

        public string MerchantReceipt { get; set; }

        public bool SignatureRequired { get; set; } 

        public string TransactionId { get; set; } // BatchNo:MerchantRefNo

        public string MachineID { get; set; }

        public int Seq { get; set; }

        public DateTime CreateAt { get; set; }
    }

    /// <summary>
    /// Plain carrier for a reprint: machine and station, sequence, the original transaction
    /// reference, and print options kept as strings.
    /// </summary>
    public class EftReprintReceiptRequest
    {
        public string MachineID { get; set; }
        public string StationId { get; set; }
        public int Seq { get; set; }
        public string ReceiptAutoPrint { get; set; }
        public string CutReceipt { get; set; }
        public string ReprintType { get; set; }
        public string OriginalTxnRef { get; set; }
    }
}
