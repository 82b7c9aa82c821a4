/*
 * Carries one cash count for a machine: who counted, when, whether it is an opening count, how
 * many of each note and coin, an optional reason and a manually entered total. Staff name, machine
 * ID and last editor must be present for validation to pass.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CashDeclarationReq
    {
        [Required]
        public string StaffName { get; set; }

        [Required]
		public string MachineID { get; set; }

        public DateTime StartDateTime { get; set; }

        public bool IsOpening { get; set; }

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

        public string Reason { get; set; }

        [Required]
		public string LastEditor { get; set; }

        /// <summary>
        /// Unlike the integer denomination counts, this is a decimal, so it can carry cents.
        /// </summary>
        public decimal ManualInputTotal { get; set; }

        public int OneThousandDollar { get; set; }

        public int FiveHundredDollar { get; set; }
    }
}
