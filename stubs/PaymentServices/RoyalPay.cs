// Stand-in for the RoyalPay QR gateway (RoyalPayServiceUrl), written for this project from 034
// Application/RoyalPayService: under /api/v1.0/gateway/partners/{partner}/orders/{orderId} a PUT
// creates the QR order of a wallet (channel Alipay or Wechat; idempotent by the POS's order id), GET
// tells its state (CREATE, PAY_SUCCESS, PAY_FAIL, CLOSED), DELETE closes it while unpaid, and
// .../refunds/{refundId} refunds part of a paid order (PUT, at most what it has left) and tells that
// refund's state (GET). The signature in the query string is not checked. The customer pays by
// POSTing the order's code_url, a route of this stand-in: approved for the order's price unless its
// cents decline it (Approval.cs).
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace PaymentServices
{
    public static class RoyalPay
    {
        private const string Orders = "/api/v1.0/gateway/partners/{partner}/orders/{orderId}";
        // partner/orderId -> order, partner/orderId/refundId -> refund.
        private static readonly ConcurrentDictionary<string, JsonObject> orders = new ConcurrentDictionary<string, JsonObject>();
        private static readonly ConcurrentDictionary<string, JsonObject> refunds = new ConcurrentDictionary<string, JsonObject>();
        private static int number;

        public static void Map(WebApplication app)
        {
            app.MapPut(Orders, (HttpRequest request, string partner, string orderId, JsonObject body) =>
            {
                long price = (long?)body["price"] ?? 0;
                if (price <= 0) return Results.Json(new { return_code = "PARAM_ERROR", return_msg = "price must be positive" });
                if ((string)body["channel"] is not ("Alipay" or "Wechat")) return Results.Json(new { return_code = "PARAM_ERROR", return_msg = "channel must be Alipay or Wechat" });
                var codeUrl = $"{request.Scheme}://{request.Host}/customer/pay/{Uri.EscapeDataString(partner)}/{Uri.EscapeDataString(orderId)}";
                var order = orders.GetOrAdd(partner + "/" + orderId, _ => new JsonObject
                {
                    ["partner_code"] = partner, ["partner_order_id"] = orderId, ["order_id"] = partner + DateTime.Now.ToString("yyyyMMdd") + Interlocked.Increment(ref number).ToString("D6"),
                    ["channel"] = (string)body["channel"], ["description"] = (string)body["description"], ["currency"] = (string)body["currency"] ?? "AUD",
                    ["total_fee"] = price, ["real_fee"] = 0, ["rate"] = 1, ["result_code"] = "CREATE", ["code_url"] = codeUrl
                });
                lock (order)
                {
                    var reply = (JsonObject)order.DeepClone();
                    reply["return_code"] = "SUCCESS";
                    // Both names echo the partner code, whereas the real gateway gives the
                    // merchant's registered names.
                    reply["full_name"] = partner;
                    reply["partner_name"] = partner;
                    reply["pay_url"] = codeUrl;
                    return Results.Json(reply);
                }
            });

            app.MapGet(Orders, (string partner, string orderId) => OrderState(partner, orderId, false));

            app.MapDelete(Orders, (string partner, string orderId) => OrderState(partner, orderId, true));

            app.MapPut(Orders + "/refunds/{refundId}", (string partner, string orderId, string refundId, JsonObject body) =>
            {
                if (!orders.TryGetValue(partner + "/" + orderId, out var order)) return Results.Json(new { return_code = "ORDER_NOT_EXISTS", return_msg = "no order " + orderId });
                long fee = (long?)body["fee"] ?? 0;
                lock (order)
                {
                    var key = partner + "/" + orderId + "/" + refundId;
                    if (!refunds.ContainsKey(key))
                    {
                        long refunded = refunds.Where(x => x.Key.StartsWith(partner + "/" + orderId + "/")).Sum(x => (long)x.Value["amount"]);
                        if ((string)order["result_code"] != "PAY_SUCCESS") return Results.Json(new { return_code = "ORDER_NOT_PAID", return_msg = "the order is not paid" });
                        if (fee <= 0 || fee > (long)order["real_fee"] - refunded) return Results.Json(new { return_code = "REFUND_AMOUNT_EXCEED", return_msg = "more than the order has left" });
                        // Refunds finish at once here, whereas the real gateway may report a
                        // refund as still processing before it finishes.
                        refunds[key] = new JsonObject
                        {
                            ["refund_id"] = "R" + (string)order["order_id"] + "-" + Interlocked.Increment(ref number), ["partner_refund_id"] = refundId,
                            ["amount"] = fee, ["currency"] = (string)order["currency"], ["result_code"] = "FINISHED", ["settlement_date"] = DateTime.Now.ToString("yyyy-MM-dd")
                        };
                    }
                    return Refund(key);
                }
            });

            app.MapGet(Orders + "/refunds/{refundId}", (string partner, string orderId, string refundId) =>
                refunds.ContainsKey(partner + "/" + orderId + "/" + refundId) ? Refund(partner + "/" + orderId + "/" + refundId)
                    : Results.Json(new { return_code = "REFUND_NOT_EXISTS", return_msg = "no refund " + refundId }));

            // The customer scans the code and pays.
            app.MapPost("/customer/pay/{partner}/{orderId}", (string partner, string orderId) =>
            {
                if (!orders.TryGetValue(partner + "/" + orderId, out var order)) return Results.NotFound(new { message = "no order " + orderId });
                lock (order)
                {
                    if ((string)order["result_code"] == "CREATE")
                    {
                        bool paid = Approval.Approves((long)order["total_fee"]);
                        order["result_code"] = paid ? "PAY_SUCCESS" : "PAY_FAIL";
                        order["real_fee"] = paid ? (long)order["total_fee"] : 0;
                        order["pay_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        order["channel_order_id"] = "C" + (string)order["order_id"];
                        order["customer_info"] = new JsonObject { ["customer_id"] = "customer-" + (string)order["order_id"] };
                    }
                    return Results.Json(new { result_code = (string)order["result_code"], amount = (long)order["real_fee"] });
                }
            });
        }

        private static IResult OrderState(string partner, string orderId, bool close)
        {
            if (!orders.TryGetValue(partner + "/" + orderId, out var order)) return Results.Json(new { return_code = "ORDER_NOT_EXISTS", return_msg = "no order " + orderId });
            lock (order)
            {
                if (close && (string)order["result_code"] == "CREATE") order["result_code"] = "CLOSED";
                var reply = (JsonObject)order.DeepClone();
                reply["return_code"] = "SUCCESS";
                return Results.Json(reply);
            }
        }

        private static IResult Refund(string key)
        {
            var reply = (JsonObject)refunds[key].DeepClone();
            reply["return_code"] = "SUCCESS";
            return Results.Json(reply);
        }
    }
}
