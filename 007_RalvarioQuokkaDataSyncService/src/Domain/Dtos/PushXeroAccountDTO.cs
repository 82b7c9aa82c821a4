/*
 * Data shapes for accounting accounts and tracking. XeroAccountDTO is the full account record.
 * XeroAccountMainReq sends a branch's accounts as the reduced XeroAccountReq items together with a
 * push type. XeroInvoiceItemTrackingReq holds one tracking category and option, and invoice lines
 * attach it through InvoiceItemDTO.XeroTrackings.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.DataSync.Service.Domain.Dtos
{
    public class XeroAccountDTO
    {
        public string AccountID { get; set; }
        public string OriginBuzPayCode { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string TaxType { get; set; }
        public string AccountClass { get; set; }
        public bool EnablePaymentsToAccount { get; set; }
        public bool ShowInExpenseClaims { get; set; }
        public string ReportingCode { get; set; }
        public string ReportingCodeName { get; set; }
        public string UpdatedDateUTC { get; set; }
        public bool AddToWatchlist { get; set; }
    }

    public class XeroAccountMainReq
    {
        /// <summary>
        /// Defaults to 1, as in PushContactMainReq.
        /// </summary>
        public int SourceType { get; set; } = 1;

        public string BranchId { get; set; }

        public int PushType { get; set; }

        public List<XeroAccountReq> Accounts { get; set; }
    }

    /// <summary>
    /// Keeps only the id, OriginBuzPayCode, code and name from XeroAccountDTO, and serves as the
    /// element type of Accounts.
    /// </summary>
    public class XeroAccountReq
    {
        public string AccountID { get; set; }
        public string OriginBuzPayCode { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class XeroInvoiceItemTrackingReq
    {
        public string TrackingCategoryid { get; set; }

        public string TrackingOptionid { get; set; }

        public string Option { get; set; }

        public string CategoryName { get; set; }
    }
}
