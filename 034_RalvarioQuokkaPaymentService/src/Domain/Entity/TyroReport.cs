/*
 * Stored report for one reconciliation date, merchant and terminal. It is keyed by a ReportCode
 * built from those three and grouped by ReportType.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Payment.Service.Domain.Entity
{
    [TableName("tyroreport")]
    public class TyroReport : AbstractBaseEntity
    {
        [IdField]
        public string ReportCode { get; set; }

        //结算日期，格式yyyyMMdd
        public string ReconcilDate { get; set; }

        public int MerID { get; set; }

        public int TerminalID { get; set; }

        [ParentIdField]
        public string ReportType { get; set; }

        public string Result { get; set; }

        public string ReportFormat { get; set; }

        public string ReportData { get; set; }

        public DateTime CreateAt { get; set; }

        /// <summary>
        /// Joins the three parts with hyphens: a date string D with merId 12 and terminalId 7 gives
        /// "D-12-7". A null date is formatted as empty, giving "-12-7".
        /// </summary>
        public static string BuildCode(string reconcilDate, int merId, int terminalId)
        {
            return string.Format("{0}-{1}-{2}",reconcilDate, merId, terminalId);
        }
    }
}
