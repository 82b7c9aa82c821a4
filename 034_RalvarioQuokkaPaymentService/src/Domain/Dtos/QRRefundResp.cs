using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    /// <summary>
    /// Shared refund result. Provider refund replies derive from it.
    /// </summary>
    public class QRRefundResp: BaseResp
    {
        public string RefundId { get; set; }

        public decimal Amount { get; set; }

        public string CooperatorRefundId { get; set; }

        /// <summary>
        /// Refund status 
        /// </summary>
        public PayActivityStatusEnum RefundStatus { get; set; }

        /// <summary>
        /// Refund success time
        /// </summary>
        public string SuccessTime { get; set; }

        /// <summary>
        /// When this is true, the refund outcome has to be learned later rather than from this
        /// reply.
        /// </summary>
        public bool AsyncRefund { get; set; }

        /// <summary>
        /// Return to the client app
        /// </summary>
        public string SessionId { get; set; }

    }
}
