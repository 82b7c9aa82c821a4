/*
 * Holds filter values for listing table orders. source and state are nullable so they can be
 * omitted, while processType is a plain int that defaults to 0. Booking dates travel as strings.
 */
namespace Ralvario.Quokka.Online.Service.Queries
{
    public class TableOrderListReq
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public int processType { get; set; }
        public string orderNo { get; set; }
        public string customerName { get; set; }
        public string phone { get; set; }
        public string tableCode { get; set; }
        public int? source { get; set; }
        public int? state { get; set; }
        public string startBookingDate { get; set; }
        public string endBookingDate { get; set; }
    }
}
