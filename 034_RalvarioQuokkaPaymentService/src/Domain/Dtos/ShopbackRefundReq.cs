/*
 * Shopback refund request. The JsonProperty Order values make Newtonsoft.Json write amount, reason
 * and referenceId in that order.
 */
namespace  Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class ShopbackRefundReq
    {
        [Newtonsoft.Json.JsonPropertyAttribute(Order = 1)]
        public int amount { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 2)]
        public string reason { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(Order = 3)]
        public string referenceId { get; set; }
    }
}
