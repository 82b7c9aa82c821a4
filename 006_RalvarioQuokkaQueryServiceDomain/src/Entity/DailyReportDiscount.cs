namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Discount total and order count per preset discount code.
    /// </summary>
    public class DailyReportDiscount
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal DiscountAmount { get; set; }
        public int OrderCount { get; set; }
    }
}
