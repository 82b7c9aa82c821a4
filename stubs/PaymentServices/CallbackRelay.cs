// Stand-in for the EFTPOS callback relay (KiwiServiceUrl), written for this project from 008
// EftPosCallbackService: it keeps the last event of each type the Linkly cloud posted for a session
// (display, receipt, sign-bill, transaction) and gives it to the POS as {Code, Message, Data:
// {responseType, relateBusinessId, dataJson}}.
using System.Collections.Concurrent;

namespace PaymentServices
{
    public static class CallbackRelay
    {
        private static readonly ConcurrentDictionary<string, string> events = new ConcurrentDictionary<string, string>();

        public static void Map(WebApplication app)
        {
            app.MapPost("/api/vs/eft/callback/{sessionId}/{type}", async (HttpRequest request, string sessionId, string type) =>
            {
                using var reader = new StreamReader(request.Body);
                events[sessionId + "/" + type] = await reader.ReadToEndAsync();
                return Results.Ok(new { Code = "1000", Message = "Received" });
            });

            app.MapGet("/api/vs/eft/callback/{sessionId}/{type}", (string sessionId, string type) =>
                events.TryGetValue(sessionId + "/" + type, out var dataJson)
                    ? Results.Json(new { Code = "1000", Message = "", Data = new { responseType = type, relateBusinessId = sessionId, dataJson } })
                    : Results.Json(new { Code = "1000", Message = "No " + type + " for this session", Data = (object)null }));
        }
    }
}
