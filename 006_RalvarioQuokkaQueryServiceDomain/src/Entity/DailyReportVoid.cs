namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Voided lines: amount and quantity, both negative.
    /// </summary>
    public class DailyReportVoid
    {
        public decimal VoidAmount { get; set; }
        public decimal VoidQty { get; set; }
    }
}
