/*
 * Carries contacts to be pushed. PushContactMainReq wraps a list of PushContactDTO entries with
 * the branch and operator that apply to the whole batch. Each contact holds identity, tax,
 * account-code, tracking and payment-term fields, plus integer supplier and customer markers and a
 * boolean stop flag. Neither class contains logic.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.DataSync.Service.Domain.Dtos
{
    public class PushContactDTO
    {
        public int SourceType { get; set; }
        public string CustomerCode { get; set; }
        public string ContactId { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string ContactNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyNumber { get; set; }
        public string EmailAddress { get; set; }
        public string TaxNumber { get; set; }
        public string AccountsReceivableTaxType { get; set; }
        public string AccountsPayableTaxType { get; set; }
        /// <summary>
        /// Addresses, phones and the tracking-category fields are single strings, and this class
        /// imposes no structure on them.
        /// </summary>
        public string Addresses { get; set; }
        public string Phones { get; set; }
        public int IsSupplier { get; set; }
        public int IsCustomer { get; set; }
        public string DefaultCurrency { get; set; }
        public string SalesDefaultAccountCode { get; set; }
        public string PurchasesDefaultAccountCode { get; set; }
        public string SalesTrackingCategories { get; set; }
        public string PurchasesTrackingCategories { get; set; }
        public string TrackingCategoryName { get; set; }
        public string TrackingOptionName { get; set; }
        public string PaymentTerms { get; set; }
        public bool StopFlag { get; set; }

        public string OperateBy { get; set; }
    }

    public class PushContactMainReq
    {
        /// <summary>
        /// Defaults to 1 when not set, whereas PushContactDTO.SourceType has no initializer and
        /// starts at 0.
        /// </summary>
        public int SourceType { get; set; } = 1;

        public string BranchId { get; set; }

        public string OperateBy { get; set; }
        public List<PushContactDTO> Contacts { get; set; }
    }

}
