namespace Ralvario.Quokka.Query.Service.Domain.Entity
{
    /// <summary>
    /// Amount and count received per payment method. PrintPayBy is the label printed for it.
    /// </summary>
    public class DailyReportRecvAcct
    {
        public string PayBy { get; set; }
        public string PrintPayBy { get; set; }
        public int LinkToDevice { get; set; }
        public decimal Amount { get; set; }
        public int Qty { get; set; }
    }
}
