/*
 * Carries a reservation state change: identifiers, the table numbers as one string, the new state,
 * an integer refund amount, the two latest update times and the operator.
 */
namespace Ralvario.Quokka.Online.Service.Queries
{
    public class TableOrderStatusReq
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public long reservationId { get; set; }
        public string ddaBusinessId { get; set; }
        public string tableNos { get; set; }
        public int state { get; set; }
        public int refundAmountCent { get; set; }
        public long latestDdaUpdateTime { get; set; }
        public long latestOrderUpdateTime { get; set; }
        public string operateBy { get; set; }
    }
}
