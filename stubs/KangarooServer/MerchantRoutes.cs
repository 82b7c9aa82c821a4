// Merchants and branches from the settings (Merchants:<id>:Branches:<id>), the gateway sign-in
// (GatewayServerUrl, 031 GatewayService), the connection test, the licence server that licenses
// nothing, and the web portal (WebPortalUrl) the local server forwards unmatched paths to.
using System.Net;
using System.Text.Json.Nodes;

static class MerchantRoutes
{
    public static void Map(WebApplication app, Cloud cloud)
    {
        // BranchInfoResp, from the merchant's and the branch's settings.
        object Branch(IConfigurationSection merchant, IConfigurationSection branch) => new
        {
            MerchantId = merchant.Key, MerchantName = merchant["MerchantName"], BranchId = branch.Key, BranchName = branch["BranchName"],
            Email = branch["Email"], Phone = branch["Phone"], SystemToken = branch["SystemToken"], BranchZoneId = branch["BranchZoneId"],
            LocalServerPattern = branch.GetValue("LocalServerPattern", 0), branchUniqueId = branch.GetValue("BranchUniqueId", 0L),
            Currency = merchant["Currency"], Iso2 = merchant["Iso2"], Iso3 = merchant["Iso3"]
        };
        var merchants = cloud.Settings.GetSection("Merchants");

        app.MapGet("/api/vs/pos-merchant/{merchantId}/branch-info", (string merchantId, string branchId) =>
        {
            var branch = cloud.Merchant(merchantId).GetSection("Branches:" + branchId);
            return branch.Exists() ? Cloud.Reply(Branch(cloud.Merchant(merchantId), branch)) : Cloud.Refuse($"No branch {merchantId}/{branchId}.");
        });
        app.MapGet("/api/vs/pos-merchant/hospitality-branches", () => Cloud.Reply(new
        {
            RecordList = merchants.GetChildren().SelectMany(m => m.GetSection("Branches").GetChildren().Select(b => Branch(m, b))).ToList()
        }));

        // Merchant sign-in with a login code and password of the merchant's Users.
        app.MapPost("/echidna-api/api/vs/user/merchant/login", (JsonObject command) =>
        {
            string loginCode = (string)command["loginCode"];
            var merchant = merchants.GetChildren().FirstOrDefault(m => loginCode != null && m["Users:" + loginCode] is { } pwd && pwd == (string)command["pwd"]);
            if (merchant == null) return Cloud.Refuse("The login code or password is wrong.");
            string token = Guid.NewGuid().ToString("N");
            lock (cloud) cloud.Tokens[token] = merchant.Key;
            return Cloud.Reply(new { UserID = loginCode, LoginMethod = 1, Token = token });
        });
        // The signed-in merchant with its branches.
        app.MapGet("/echidna-api/api/vs/resource/eagle-mgt", (HttpRequest request) =>
        {
            string merchantId;
            lock (cloud) merchantId = cloud.Tokens.GetValueOrDefault(request.Headers["Token"].ToString());
            if (merchantId == null) return Cloud.Refuse("Not signed in.");
            var merchant = cloud.Merchant(merchantId);
            return Cloud.Reply(new
            {
                RecordList = new[]
                {
                    new
                    {
                        MerchantId = merchantId, MerchantName = merchant["MerchantName"], Logo = merchant["Logo"],
                        Branchs = merchant.GetSection("Branches").GetChildren()
                            .Select(b => new { BranchId = b.Key, BranchName = b["BranchName"], OnlineOrder = b.GetValue("OnlineOrder", false) }).ToList()
                    }
                }
            });
        });
        // A token for the branch whose system token the local server sends (its MerchantId, BranchId and Token headers).
        app.MapPost("/echidna-api/api/vs/user/local-exchange-token", (HttpRequest request) =>
        {
            var branch = cloud.Merchant(request.Headers["MerchantId"]).GetSection("Branches:" + request.Headers["BranchId"]);
            if (!branch.Exists() || branch["SystemToken"] != request.Headers["Token"].ToString()) return Cloud.Refuse("Unknown branch or system token.");
            string token = Guid.NewGuid().ToString("N");
            lock (cloud) cloud.Tokens[token] = request.Headers["MerchantId"];
            return Cloud.Reply(new { UserId = branch.GetValue("BranchUniqueId", 0L), Token = token });
        });

        app.MapGet("/api/vs/connect-test/test", () => Cloud.Reply(DateTime.UtcNow.ToString("o"), "Connected."));

        // The licence server grants no licence and reports none.
        app.MapPost("/api/vs/license/verification-multi-license", () => Cloud.Refuse("No licence: the stand-in licenses no machine."));
        app.MapGet("/api/vs/license/{merchantId}/{branchId}/license-pay-fail-notify2", () => Cloud.Refuse("No licence: the stand-in licenses no machine."));

        // The web portal: a page naming the path it was asked for, on the WebPortalUrl port only.
        if (cloud.Settings["WebPortalUrl"] is { } portal)
        {
            int port = new Uri(portal).Port;
            app.MapFallback("{*path}", (HttpContext context) => context.Connection.LocalPort != port ? Results.NotFound() : Results.Content(
                "<!DOCTYPE html><html><body><h1>Web portal</h1><p>Page: " + WebUtility.HtmlEncode(context.Request.Path + context.Request.QueryString) + "</p></body></html>",
                "text/html"));
        }
    }
}
