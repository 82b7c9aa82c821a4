/*
 * Holds one cash declaration for a staff member and machine over a start-to-end time window.
 * IsOpening tells an opening amount apart from a handover, and TotalAmount changes meaning with
 * it. The cash counted is spread over one field per denomination, and the cashier's own total is
 * kept separately in ManualInputTotal.
 */
using System;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CashDeclarationDTO
    {
        public int ID { get; set; }

        public string StaffName { get; set; }

        public string MachineID { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public bool IsOpening { get; set; }

        public decimal Opening { get; set; }

        /// <summary>
        /// Whole-number fields, one per denomination from one thousand dollars down to five cents.
        /// The two largest denominations are declared at the end of the class.
        /// </summary>
        public int HundredDollar { get; set; }

        public int FiftyDollar { get; set; }

        public int TwentyDollar { get; set; }

        public int TenDollar { get; set; }

        public int FiveDollar { get; set; }

        public int TwoDollar { get; set; }

        public int OneDollar { get; set; }

        public int FiftyCent { get; set; }

        public int TwentyCent { get; set; }

        public int TenCent { get; set; }

        public int FiveCent { get; set; }

        public DateTime TransactionDate { get; set; }

        public string Reason { get; set; }

        public string LastEditor { get; set; }

        public DateTime LastEditDate { get; set; }

        /// <summary>
        /// 总数（开款为开款数；交款为当班CashIn + Opening）
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 总合计（收银员输入）
        /// </summary>
        public decimal ManualInputTotal { get; set; }

        public int OneThousandDollar { get; set; }

        public int FiveHundredDollar { get; set; }
    }
}
