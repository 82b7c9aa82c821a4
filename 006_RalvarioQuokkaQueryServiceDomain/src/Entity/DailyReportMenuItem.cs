namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Gifted quantity and order count per menu item, with its name.
    /// </summary>
    public class DailyReportMenuItem
    {
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public decimal Qty { get; set; }
        public int OrderCount { get; set; }
    }
}
