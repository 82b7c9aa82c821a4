namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Cash put into and taken out of the drawers.
    /// </summary>
    public class DailyReportCashFloat
    {
        public decimal CashIn { get; set; }
        public decimal CashOut { get; set; }
    }
}
