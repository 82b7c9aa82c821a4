// Stand-in for the Linkly cloud (written for this project from 014 Payment/Mx51/LinklyEftPosService):
// the auth server (LinklyAuthUrl) pairs a POS with a terminal by username, password and pair code and
// gives a secret, and gives a POS token for a secret; the POS server (LinklyPosUrl) runs a session's
// transaction on the paired terminal, answers its status, reprints a receipt by the original TxnRef and
// takes key presses. The terminal's display, receipt and signature events are posted to the session's
// Notification.Uri ({{sessionid}}, {{type}}: display, receipt, sign-bill, transaction), as the POS asked.
// A transaction ends a second after it starts, approved for the amount asked unless its cents decline
// it (Approval.cs), the POS cancels it (key 0) or the card holder's signature is declined (key 2).
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace PaymentServices
{
    public static class LinklyCloud
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private static readonly ConcurrentDictionary<string, string> secrets = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, LinklySession> sessions = new ConcurrentDictionary<string, LinklySession>();
        // secret/TxnRef -> the finished transaction, for reprints.
        private static readonly ConcurrentDictionary<string, JsonObject> finished = new ConcurrentDictionary<string, JsonObject>();
        private static int stan;

        public static void Map(WebApplication app)
        {
            // Any non-blank username, password and pair code are accepted and get a fresh secret,
            // whereas the real Linkly auth server checks them and rejects wrong ones.
            app.MapPost("/v1/pairing/cloudpos", (JsonObject body) =>
            {
                string username = (string)body["username"], password = (string)body["password"], pairCode = (string)body["pairCode"];
                if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(pairCode))
                    return Results.Json(new { message = "username, password and pairCode are required" }, statusCode: 401);
                var secret = Guid.NewGuid().ToString("N");
                secrets[secret] = username;
                return Results.Json(new { secret });
            });

            // Only the secret is read, and the token is never expired here, whatever expirySeconds
            // says. The real server also requires the POS's name, version, id and vendor id, and
            // answers 401 to an expired token.
            app.MapPost("/v1/tokens/cloudpos", (JsonObject body) =>
            {
                var secret = (string)body["secret"];
                if (secret == null || !secrets.ContainsKey(secret))
                    return Results.Json(new { message = "unknown secret: pair the terminal again" }, statusCode: 401);
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = secret;
                return Results.Json(new { token, expirySeconds = 3600 });
            });

            app.MapPost("/v1/sessions/{sessionId}/{action}", (HttpRequest request, string sessionId, string action, JsonObject body) =>
            {
                var secret = Secret(request);
                if (secret == null) return Results.Json(new { message = "invalid token" }, statusCode: 401);
                var txn = body["Request"] as JsonObject ?? new JsonObject();
                switch (action)
                {
                    case "transaction":
                        var session = new LinklySession(secret, txn, (string)body["Notification"]?["Uri"]);
                        if (!sessions.TryAdd(sessionId, session)) return Results.Conflict(new { message = "session already used" });
                        _ = Task.Run(() => Run(sessionId, session));
                        return Results.Accepted();
                    case "status":
                        // A fixed ready answer, whereas the real server reports the paired
                        // terminal's actual status.
                        return Results.Json(new { sessionId, type = "status", response = new { Merchant = "00", Success = true, ResponseCode = "00", ResponseText = "TERMINAL READY" } });
                    case "reprintreceipt":
                        var found = finished.TryGetValue(secret + "/" + (string)txn["OriginalTxnRef"], out var result);
                        return Results.Json(new JsonObject
                        {
                            ["sessionId"] = sessionId, ["type"] = "reprintreceipt",
                            ["response"] = new JsonObject
                            {
                                ["Merchant"] = "00", ["Success"] = found, ["ResponseCode"] = found ? "00" : "NF", ["ResponseText"] = found ? "REPRINT" : "NO RECEIPT",
                                ["receiptText"] = found ? result["receipts"][0]["receiptText"].DeepClone() : new JsonArray()
                            }
                        });
                    case "sendkey":
                        if (!sessions.TryGetValue(sessionId, out var keyed) || keyed.Secret != secret) return Results.NotFound(new { message = "no such session" });
                        // Only the first key of a session is kept and later presses are dropped. A
                        // key sent before the signature prompt is therefore taken as that prompt's
                        // answer at once. With the real cloud, each press reaches the terminal.
                        keyed.Key.TrySetResult((string)txn["Key"]);
                        return Results.Accepted();
                    default:
                        return Results.NotFound(new { message = "unknown action " + action });
                }
            });

            app.MapGet("/v1/sessions/{sessionId}/transaction", (HttpRequest request, string sessionId) =>
            {
                var secret = Secret(request);
                if (secret == null) return Results.Json(new { message = "invalid token" }, statusCode: 401);
                if (!sessions.TryGetValue(sessionId, out var session) || session.Secret != secret) return Results.NotFound(new { message = "no such session" });
                if (session.Result == null) return Results.StatusCode(202);
                return Results.Json(new JsonObject { ["sessionId"] = sessionId, ["type"] = "transaction", ["response"] = session.Result.DeepClone() });
            });
        }

        private static string Secret(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out var secret) ? secret : null;
        }

        /// <summary>
        /// What the paired terminal does with the session's transaction.
        /// </summary>
        private static async Task Run(string sessionId, LinklySession session)
        {
            var request = session.Request;
            string txnType = (string)request["TxnType"] ?? "P", txnRef = (string)request["TxnRef"] ?? "";
            long amount = (long)request["AmtPurchase"];
            string asked = (txnType == "R" ? "REFUND" : "PURCHASE") + " AUD " + (amount / 100m).ToString("0.00", CultureInfo.InvariantCulture);
            await Notify(sessionId, session, "display", Display("PRESENT CARD", asked));

            bool success = Approval.Approves(amount);
            string code = success ? "00" : "05", text = success ? "APPROVED" : "DECLINED";
            var key = await Task.WhenAny(session.Key.Task, Task.Delay(1000)) == session.Key.Task ? session.Key.Task.Result : null;
            if (key == "0")
            {
                success = false;
                code = "TX";
                text = "OPERATOR CANCELLED";
            }
            else if (success && Approval.AsksSignature(amount))
            {
                await Notify(sessionId, session, "display", Display("SIGNATURE OK?", asked));
                await Notify(sessionId, session, "sign-bill", new JsonObject { ["type"] = "S", ["receiptText"] = new JsonArray("SIGNATURE REQUIRED", asked, "REF " + txnRef, "", "SIGN:______________"), ["isPrePrint"] = false });
                key = await Task.WhenAny(session.Key.Task, Task.Delay(TimeSpan.FromMinutes(3))) == session.Key.Task ? session.Key.Task.Result : null;
                success = key == "1";
                code = "08";
                text = success ? "APPROVED" : "SIGNATURE DECLINED";
            }
            await Notify(sessionId, session, "display", Display(success ? "APPROVED" : "DECLINED", code));

            var receipt = new JsonArray("LINKLY CLOUD TERMINAL", asked, "REF " + txnRef, "CARD DEBIT", text + " " + code, "");
            var number = Interlocked.Increment(ref stan);
            // Card type, card name, tip and cash are fixed values here, whereas the real terminal
            // reports those of the card presented and the amounts taken.
            var result = new JsonObject
            {
                ["Merchant"] = "00", ["TxnType"] = txnType, ["AmtPurchase"] = amount, ["AmtTip"] = 0, ["AmtCash"] = 0,
                ["Success"] = success, ["ResponseCode"] = code, ["ResponseText"] = text, ["TxnRef"] = txnRef,
                ["CardType"] = "DEBIT", ["CardName"] = "00", ["Stan"] = number, ["RRN"] = number.ToString("D12"),
                ["Date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ["PurchaseAnalysisData"] = request["PurchaseAnalysisData"]?.DeepClone(),
                ["receipts"] = new JsonArray(new JsonObject { ["type"] = "C", ["receiptText"] = receipt, ["isPrePrint"] = false })
            };
            await Notify(sessionId, session, "receipt", (JsonObject)result["receipts"][0].DeepClone());
            finished[session.Secret + "/" + txnRef] = result;
            session.Result = result;
            await Notify(sessionId, session, "transaction", (JsonObject)result.DeepClone());
        }

        private static JsonObject Display(string line1, string line2) =>
            new JsonObject { ["NumberOfLines"] = 2, ["LineLength"] = 20, ["DisplayText"] = new JsonArray(line1, line2) };

        private static async Task Notify(string sessionId, LinklySession session, string type, JsonObject data)
        {
            if (string.IsNullOrWhiteSpace(session.NotifyUri)) return;
            var url = session.NotifyUri.Replace("{{sessionid}}", sessionId).Replace("{{type}}", type);
            try
            {
                using var content = new StringContent(data.ToJsonString(), Encoding.UTF8, "application/json");
                (await http.PostAsync(url, content)).Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine($"Linkly: {type} event of {sessionId} not delivered to {url}: {e.Message}");
            }
        }
    }
}
