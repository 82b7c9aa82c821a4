// A small local stand-in for the maker's cloud (the Kangaroo server), written for this project from
// its callers. It listens on the ports of 027_RalvarioQuokkaApi/appsettings.json (ServiceUrl 9001,
// MonitorUrl 9002, GatewayServerUrl 9006, WebPortalUrl 9013) and on 9020 for the sync tool, the
// same routes on each (Urls in appsettings.json, or --urls). It keeps in memory what the local
// server and the sync tool post (guests, members, stored value, points, gift cards, settled orders,
// mails, the rows a branch pushes) and answers from it; what the cloud holds from elsewhere
// (merchants, branches and their system tokens, sign-ins, loyalty rules, published client versions)
// comes from its settings. The licence endpoints always refuse: it licenses no machine.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var app = builder.Build();
var cloud = new Cloud(app.Configuration);
MemberRoutes.Map(app, cloud);
GuestRoutes.Map(app, cloud);
GiftCardRoutes.Map(app, cloud);
OrderRoutes.Map(app, cloud);
MerchantRoutes.Map(app, cloud);

// merchant/branch -> table -> key value -> row, as last pushed.
var store = new ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, JsonNode>>>();

static object Reply(string code, string message, object data) => new { Code = code, Message = message, Data = data };

// The signed envelope of RemoteSyncService: Body is the JSON text of the record list, itself
// serialized once more as a JSON string.
app.MapPost("/api/vr/sync/syncLog", (SyncEnvelope envelope) =>
{
    if (string.IsNullOrWhiteSpace(envelope?.MerchantId) || string.IsNullOrWhiteSpace(envelope.BranchId) || string.IsNullOrWhiteSpace(envelope.Body))
        return Reply("1001", "MerchantId, BranchId and Body are required.", null);
    JsonNode body;
    try
    {
        body = JsonNode.Parse(envelope.Body);
        if (body is JsonValue text && text.TryGetValue(out string inner)) body = JsonNode.Parse(inner);
    }
    catch (JsonException ex) { return Reply("1001", "Unreadable body: " + ex.Message, null); }
    if (body is not JsonArray records) return Reply("1001", "Body is not a list of records.", null);

    var tables = store.GetOrAdd(envelope.MerchantId + "/" + envelope.BranchId, _ => new());
    foreach (var record in records)
    {
        string table = (string)record?["TableName"], key = (string)record?["TableKeyInfo"], operate = (string)record?["OperateType"];
        if (string.IsNullOrEmpty(table) || key == null) return Reply("1001", "A record without TableName or TableKeyInfo.", null);
        var rows = tables.GetOrAdd(table, _ => new());
        if (string.Equals(operate, "Delete", StringComparison.OrdinalIgnoreCase)) { rows.TryRemove(key, out _); continue; }
        // RecordInfo is the JSON of the rows read by key; the first is the row itself.
        var info = (string)record["RecordInfo"];
        var row = string.IsNullOrEmpty(info) ? null : (JsonNode.Parse(info) as JsonArray)?.FirstOrDefault();
        if (row == null) rows.TryRemove(key, out _); else rows[key] = row.DeepClone();
    }
    return Reply("1000", "Synced " + records.Count + " records.", records.Count.ToString());
});

// What a branch's pushes left in the store, table by table.
app.MapGet("/api/vr/sync/syncLog", (string merchantId, string branchId) =>
    store.TryGetValue(merchantId + "/" + branchId, out var tables)
        ? Reply("1000", null, tables.ToDictionary(t => t.Key, t => t.Value.ToDictionary(r => r.Key, r => r.Value)))
        : Reply("1000", null, new Dictionary<string, object>()));

// ClientVersionService.CheckVersion: a newer published version of the client means an upgrade.
// A depend client (the local server's own app) newer than the dependVersion sent asks for its upgrade too.
app.MapGet("/api/vs/client-version/version", (string clientName, int version, bool? forceUpgrade, string dependClient, int? dependVersion) =>
{
    if (string.IsNullOrWhiteSpace(clientName)) return Reply("1001", "clientName is required.", null);
    var published = app.Configuration.GetSection("ClientVersions:" + clientName);
    int latest = published.GetValue("VersionValue", version);
    bool upgrade = latest > version;
    return Reply("1000", null, new
    {
        ClientName = clientName,
        VersionValue = Math.Max(latest, version),
        VersionName = upgrade ? published["VersionName"] : null,
        UpgradeUrl = upgrade ? published["UpgradeUrl"] : null,
        UpgradeFlag = upgrade,
        ForceUpgradeFlag = upgrade && forceUpgrade == true,
        DependUpgradeFlag = !string.IsNullOrWhiteSpace(dependClient)
            && app.Configuration.GetValue("ClientVersions:" + dependClient + ":VersionValue", 0) > (dependVersion ?? 0)
    });
});

app.Run();

record SyncEnvelope(string SystemCode, string MerchantId, string BranchId, long TimeStamp, string Token, string Body, string Sign);
