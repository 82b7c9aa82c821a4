/*
 * Persisted sale on account for a guest, with its sales and paid totals and a helper that gives
 * the amount still owed.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("AccountSales")]
    public class AccountSales : AbstractBaseEntity
    {
        [IdField]
        public Int64 PId { get; set; }

        public string OrderNo { get; set; }

        public decimal SalesAmount { get; set; }

        public bool Credit { get; set; }

        public string OpName { get; set; }
        public string MachineID { get; set; }

        public DateTime CreatedAt { get; set; }

        public decimal PaidAmount { get; set; }

        public long GuestId { get; set; }
        public string GuestName { get; set; }
        public DateTime UpdatedAt { get; set; }
        public string UpdatedBy { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Returns SalesAmount minus PaidAmount, floored at zero so an overpayment never shows as a
        /// negative debt. For example, 100 sold and 30 paid gives 70, while 100 sold and 120 paid
        /// gives 0.
        /// </summary>
        public decimal GetNotPayAmount()
        {
            if ((SalesAmount - PaidAmount) <= 0)
            {
                return 0;
            }
            return SalesAmount - PaidAmount;
        }
    }
}
