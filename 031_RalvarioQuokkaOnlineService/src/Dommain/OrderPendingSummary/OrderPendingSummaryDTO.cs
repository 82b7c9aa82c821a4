/*
 * Groups pending counts for table bookings and online orders, each split into allCnt and partCnt.
 */
using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;

namespace Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary
{
    /// <summary>
    /// Both sections are reference types and default to null.
    /// </summary>
    public class OrderPendingSummaryDTO
    {
        public PendingSummaryCountDTO bookingTable { get; set; }
        public PendingSummaryCountDTO onlineOrder { get; set; }
    }

    public class PendingSummaryCountDTO {
        public int allCnt { get; set; }
        public int partCnt { get; set; }
    }
}
