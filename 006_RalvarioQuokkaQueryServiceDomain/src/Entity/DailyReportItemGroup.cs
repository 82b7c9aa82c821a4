namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// One item group row of the daily report, per sale-or-instruction kind. ItemGroup is the printed name.
    /// </summary>
    public class DailyReportItemGroup
    {
        public int IsInstruction { get; set; }
        public string PrimeItemGroup { get; set; }
        public string ItemGroup { get; set; }
        public decimal Qty { get; set; }
        public decimal Amount { get; set; }
        public decimal PaidQty { get; set; }
        public decimal PaidAmount { get; set; }
    }
}
