namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Order totals of the orders whose prices include GST, or of those whose prices do not.
    /// </summary>
    public class DailyReportPriceGST
    {
        public decimal Amount { get; set; }
        public decimal GST { get; set; }
        public decimal Tips { get; set; }
        public int Persons { get; set; }
        public decimal ServiceCharge { get; set; }
        public decimal SpecialCharge { get; set; }
        public decimal OtherCharge { get; set; }
        public decimal PackageCharge { get; set; }
        public decimal DeliveryFee { get; set; }
        public decimal Surcharge { get; set; }
    }
}
