namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// One category row of the daily report, per sale-or-instruction kind. Category is the printed name.
    /// </summary>
    public class DailyReportCategory
    {
        public int IsInstruction { get; set; }
        public string Code { get; set; }
        public string PrimeCategory { get; set; }
        public string Category { get; set; }
        public decimal TotalQty { get; set; }
        public decimal Amount { get; set; }
        public decimal PaidQty { get; set; }
        public decimal PaidAmount { get; set; }
    }
}
