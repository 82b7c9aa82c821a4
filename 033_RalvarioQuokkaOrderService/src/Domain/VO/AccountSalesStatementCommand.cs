using System.Collections.Generic;

namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// Statement email request for one guest, posted as JSON to the order service; amounts are in
    /// cents and times are formatted strings.
    /// </summary>
    public class AccountSalesStatementCommand
    {
        public string email { get; set; }

        public string abn { get; set; }

        public string accPaymentDetail { get; set; }

        public string accPaymentTerms { get; set; }

        public string storeName { get; set; }

        public long guestId { get; set; }

        public int balanceDue { get; set; }

        public string startTime { get; set; }

        public string endTime { get; set; }

        public List<AccountSalesStatementItem> items { get; set; }

        public string sendTime { get; set; }
    }
}
