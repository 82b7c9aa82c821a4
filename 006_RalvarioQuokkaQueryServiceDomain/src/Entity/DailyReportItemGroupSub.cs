namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// One order line read for the item group figures, before it is grouped.
    /// </summary>
    public class DailyReportItemGroupSub
    {
        public int Condition { get; set; }
        public int IsInstruction { get; set; }
        public string ItemGroup { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public decimal PaidQty { get; set; }
    }
}
