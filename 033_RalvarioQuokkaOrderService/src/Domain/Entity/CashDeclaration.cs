/*
 * Persisted cash count for a staff member and machine over a period, keyed by ID in
 * cashdeclaration. Each denomination field holds a count of notes or coins. TotalAmount multiplies
 * those counts by their face values on every read, so the total is never stored on its own.
 * ManualInputTotal is a separate entered figure that sits alongside the computed total.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("cashdeclaration")]
    public class CashDeclaration : AbstractBaseEntity
    {
        [IdField]
        public int ID { get; set; }

        public string StaffName { get; set; }

        public string MachineID { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public bool IsOpening { get; set; }

        public decimal Opening { get; set; }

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

        public decimal ManualInputTotal { get; set; }

        /// <summary>
        /// Read-only and recomputed on each access, so changing any count changes the total
        /// immediately.
        /// </summary>
        public decimal TotalAmount
        {
            get { return GetTotalAmount(); }

        }

        public int OneThousandDollar { get; set; }
        public int FiveHundredDollar { get; set; }

        /// <summary>
        /// Multiplies each count by its face value. The whole-dollar terms add up as int until the
        /// first cent term turns the sum into a decimal. For example, 2 hundreds, 3 fives and 4
        /// twenty-cent coins give 200 + 15 + 0.8 = 215.8.
        /// </summary>
        private decimal GetTotalAmount()
        {
            return OneThousandDollar * 1000
                + FiveHundredDollar * 500
                + HundredDollar * 100
                + FiftyDollar * 50
                + TwentyDollar * 20
                + TenDollar * 10
                + FiveDollar * 5
                + TwoDollar * 2
                + OneDollar * 1
                + FiftyCent * .5M
                + TwentyCent * .2M
                + TenCent * .1M
                + FiveCent * .05M
            ;
        }
    }
}
