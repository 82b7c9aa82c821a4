/*
 * Common payment status result that the provider status replies derive from. It holds order and
 * session IDs, rate, amount, customer info, success time, the provider's raw status string and a
 * status enum.
 */
using System;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class QRPayStatusResp : BaseResp
    {
        public string OrdeId { get; set; }

        public string CooperatorOrderId { get; set; }

        public string SessionId { get; set; }

        public decimal Rate { get; set; }

        public decimal Amount { get; set; }

        public string CustomerInfo { get; set; }

        public string SuccessTime { get; set; }

        public String CooperatorStatus { get; set; }

        public PayActivityStatusEnum Status { get; set; }
    }
}
