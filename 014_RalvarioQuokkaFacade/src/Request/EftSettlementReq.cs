/*
 * Carries an EFTPOS settlement result: the merchant receipt, the settled period and settlement
 * time, the terminal and transaction range, and total and acquirer transaction counts and values.
 */
using System;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Facade.Request
{
    public class EftSettlementReq
    {
        public string MachineID { get; set; }
        public EFTPOSTypeEnum EFTPOSType { get; set; }
        public string MerchantReceipt { get; set; }
        public DateTime PeriodStartTime { get; set; }
        public DateTime PeriodEndTime { get; set; }
        public DateTime SettlementTime { get; set; }
        /// <summary>
        /// TransactionRange is plain text, not a pair of dates or numbers.
        /// </summary>
        public string TransactionRange { get; set; }
        public string TerminalId { get; set; }
        public int TotalCount { get; set; }
        public decimal TotalValue { get; set; }
        public int AcquirerTXCount { get; set; }
        public decimal AcquirerTXValue { get; set; }        
    }
}
