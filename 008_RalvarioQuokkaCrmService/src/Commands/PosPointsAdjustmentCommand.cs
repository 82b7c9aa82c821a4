/*
 * Point adjustment for a customer, scoped to a merchant and branch, with whole points in intPoint
 * and a long activityTime. It carries both operatorName and operateBy, so callers must set each of
 * them.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class PosPointsAdjustmentCommand
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public long customerId { get; set; }
        public string relateBusinessId { get; set; }
        public int activityType { get; set; }
        public long activityTime { get; set; }
        public string operatorName { get; set; }
        public string reason { get; set; }
        public int intPoint { get; set; }
        public string operateBy { get; set; }
    }
}
