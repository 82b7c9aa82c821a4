namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Gifted quantity and order count per menu item.
    /// </summary>
    public class DailyReportGift
    {
        public string ItemCode { get; set; }
        public string ItemDescription { get; set; }
        public decimal TotalQty { get; set; }
        public int TotalOrders { get; set; }
    }
}
