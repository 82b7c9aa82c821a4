namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Count and paid amount of pre-orders.
    /// </summary>
    public class DailyReportPreOrderStatistics
    {
        public int Qty { get; set; }
        public decimal Amount { get; set; }
    }
}
