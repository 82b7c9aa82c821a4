/*
 * Settlement record for one EFTPOS machine, stored in eftsettlement. It keeps the merchant
 * receipt, the start and end of the period it covers, when settlement ran, and the transaction
 * range. It also holds count and value totals next to the acquirer's count and value.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Payment.Service.Domain.Entity
{
    [TableName("eftsettlement")]
    public class EftSettlement : AbstractBuzIdEntity
    {
        public string MachineID { get; set; }

        public EFTPOSTypeEnum EFTPOSType { get; set; }

        public string MerchantReceipt { get; set; }

        public DateTime PeriodStartTime { get; set; }

        public DateTime PeriodEndTime { get; set; }

        public DateTime SettlementTime { get; set; }

        public string TransactionRange { get; set; } // BatchNo:MerchantRefNo

        /// <summary>
        /// Target: Ticket
        /// </summary>
        public string TerminalId { get; set; }

        public int TotalCount { get; set; }

        public decimal TotalValue { get; set; }

        /// <summary>
        /// Target: Ticket
        /// </summary>
        public int AcquirerTXCount { get; set; }

        /// <summary>
        /// Target: Ticket
        /// </summary>
        public decimal AcquirerTXValue { get; set; }
    }
}
