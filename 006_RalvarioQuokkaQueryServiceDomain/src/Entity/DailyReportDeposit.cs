namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Deposits taken and their surcharge.
    /// </summary>
    public class DailyReportDeposit
    {
        public decimal TotalDeposit { get; set; }
        public decimal Surcharge { get; set; }
    }
}
