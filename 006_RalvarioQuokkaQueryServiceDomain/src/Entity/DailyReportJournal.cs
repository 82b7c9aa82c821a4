using System;

namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// One order in the sales journal. PayState: 1 paid, 2 part paid, 0 unpaid.
    /// </summary>
    public class DailyReportJournal
    {
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public decimal SalesAmount { get; set; }
        public int PayState { get; set; }
    }
}
