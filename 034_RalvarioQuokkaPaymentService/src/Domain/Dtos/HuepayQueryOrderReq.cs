/*
 * Queries a Huepay payment by its transaction order id.
 */
using Newtonsoft.Json;

namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayQueryOrderReq
    {
        public string transactionOrderId { get; set; }
    }
}
