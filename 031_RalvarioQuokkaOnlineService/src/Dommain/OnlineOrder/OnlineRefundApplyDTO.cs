/*
 * Holds one refund application for an online order, with its status in RefundType.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder
{
    public class OnlineRefundApplyDTO
    {
        public long Id { get; set; }
        public long OrderId { get; set; }
        public string OrderSn { get; set; }
        public string Refund { get; set; }
        public string ApplyBy { get; set; }
        public long ApplyTime { get; set; }
        /// <summary>
        /// Nullable, unlike ApplyTime, so it can be absent in the payload.
        /// </summary>
        public long? CheckedTime { get; set; }
        public string Reason;
        /// <summary>
        /// 1-待审核, 2-已拒绝, 3-已审核
        /// </summary>
        public int RefundType { get; set; }
    }
}
