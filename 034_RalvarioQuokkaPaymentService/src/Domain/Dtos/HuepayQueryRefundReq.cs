/*
 * Queries a Huepay refund by its refund order id.
 */
using Newtonsoft.Json;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayQueryRefundReq
    {
        public string refundOrderId { get; set; }
    }
}
