namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Sales and the part of them paid, for credited orders.
    /// </summary>
    public class DailyReportOutStanding
    {
        public decimal Sales { get; set; }
        public decimal PaidAmount { get; set; }
    }
}
