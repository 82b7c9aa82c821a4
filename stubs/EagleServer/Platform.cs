/*
 * Handlers for what the branch's server reports look up the Branch for the merchant and branch
 * pair, creating an empty one the first time the pair is seen, and change it under the single gate
 * lock; most of them refuse a missing required field before taking the lock. Str turns a missing,
 * null or empty value into null and gives non-string JSON as its JSON text. Bool reads "true" (in
 * any case) or "1" as true and anything else as false, and Dec falls back to 0. NextId counts up
 * from the current Unix seconds modulo 100000, times 1000: at 1700000123 seconds the first id is
 * 123001.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace EagleServer;

/// <summary>
/// The platform's memory and rules: branches, online orders, refund requests and table bookings,
/// kept in memory under one lock. Every answer is the envelope {Code, Message, Data}; "1000" is
/// success, "1001" a refusal with its reason.
/// </summary>
public partial class Platform
{
    private readonly object gate = new();
    private readonly Dictionary<string, Branch> branches = new();
    private readonly List<OnlineOrder> orders = new();
    private readonly List<RefundApply> refunds = new();
    private readonly List<Reservation> reservations = new();
    private long lastId = DateTimeOffset.Now.ToUnixTimeSeconds() % 100000 * 1000;

    public static object Ok(object data, string message = "Success") => new { Code = "1000", Message = message, Data = data };
    public static object Fail(string message) => new { Code = "1001", Message = message, Data = (object)null };
    private static object Records<T>(IEnumerable<T> list) => new { RecordList = list.ToList() };

    private static long Now => DateTimeOffset.Now.ToUnixTimeMilliseconds();
    private long NextId() => ++lastId;

    private Branch BranchOf(string merchantId, string branchId)
    {
        var key = merchantId + "/" + branchId;
        if (!branches.TryGetValue(key, out var branch)) branches[key] = branch = new Branch();
        return branch;
    }

    public static string Str(JsonNode node, string key)
    {
        var value = node?[key];
        if (value == null) return null;
        var text = value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : value.ToJsonString();
        return string.IsNullOrEmpty(text) ? null : text;
    }

    public static string Str(HttpRequest request, string key)
    {
        var text = request.Query[key].FirstOrDefault();
        return string.IsNullOrEmpty(text) ? null : text;
    }

    public static decimal Dec(string text, decimal otherwise = 0) =>
        decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var value) ? value : otherwise;

    public static long? Long(string text) => long.TryParse(text, out var value) ? value : null;

    public static bool Bool(string text) => bool.TryParse(text, out var value) ? value : text == "1";

    // ---- What the branch's server tells the platform about its menu and tables ----

    public object SoldOut(string merchantId, string branchId, JsonNode body)
    {
        var code = Str(body, "productCode");
        if (code == null) return Fail("productCode is required.");
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            if (Bool(Str(body, "soldOut"))) branch.SoldOut.Add(code); else branch.SoldOut.Remove(code);
            return Ok(null, code + (branch.SoldOut.Contains(code) ? " is sold out online." : " is on sale online."));
        }
    }

    /// <summary>Which of the asked items the platform still shows sold out, comma separated.</summary>
    public object SoldOutCheck(string merchantId, string branchId, JsonNode body)
    {
        var codes = (body?["itemCodes"] as JsonArray)?.Select(x => x?.ToString()) ?? Enumerable.Empty<string>();
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            return Ok(string.Join(",", codes.Where(branch.SoldOut.Contains)));
        }
    }

    public object StockControl(string merchantId, string branchId, JsonNode body)
    {
        var code = Str(body, "productCode");
        if (code == null) return Fail("productCode is required.");
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            branch.Stock[code] = (Bool(Str(body, "controlFlag")), branch.Stock.TryGetValue(code, out var old) ? old.Qty : 0);
            return Ok(null, code + (branch.Stock[code].Control ? " is sold from stock." : " is sold without stock."));
        }
    }

    public object SyncStock(string merchantId, string branchId, JsonNode body)
    {
        var items = body?["menuItemStocks"] as JsonArray;
        if (items == null) return Fail("menuItemStocks is required.");
        lock (gate)
        {
            var branch = BranchOf(merchantId, branchId);
            foreach (var item in items)
            {
                var code = Str(item, "productCode");
                if (code == null) return Fail("productCode is required.");
                branch.Stock[code] = (Bool(Str(item, "controlFlag")), Dec(Str(item, "stock")));
            }
            return Ok(null, items.Count + " stock levels taken.");
        }
    }

    /// <summary>A lock name locks the table; an empty one frees it.</summary>
    public object TableLock(string merchantId, string branchId, JsonNode body)
    {
        var table = Str(body, "tableNo");
        if (table == null) return Fail("tableNo is required.");
        var by = Str(body, "ralvarioToTableLockName");
        lock (gate)
        {
            var locks = BranchOf(merchantId, branchId).Locks;
            if (by == null) locks.Remove(table); else locks[table] = by;
            return Ok(null, by == null ? $"Table {table} is free." : $"Table {table} is locked by {by}.");
        }
    }

    public object MergeTables(string merchantId, string branchId, JsonNode body, bool merge)
    {
        var team = Str(body, "teamNo");
        if (team == null) return Fail("teamNo is required.");
        lock (gate)
        {
            var teams = BranchOf(merchantId, branchId).Teams;
            if (merge) teams[team] = Str(body, "tableNos"); else teams.Remove(team);
            return Ok(null, merge ? $"Team {team} joins {teams[team]}." : $"Team {team} is split.");
        }
    }

    public object PriceTables(string merchantId, string branchId)
    {
        lock (gate) return Ok(BranchOf(merchantId, branchId).PriceTables.DeepClone());
    }

    /// <summary>The merchant's price tables for the branch, as set on the platform.</summary>
    public object SetPriceTables(string merchantId, string branchId, JsonNode body)
    {
        if (body is not JsonArray tables) return Fail("A list of price tables is expected.");
        lock (gate) BranchOf(merchantId, branchId).PriceTables = (JsonArray)tables.DeepClone();
        return Ok(null, tables.Count + " price tables set.");
    }

    public object MenuNotify(string merchantId, string branchId, string version)
    {
        if (branchId == null || version == null) return Fail("branchId and version are required.");
        lock (gate) BranchOf(merchantId, branchId).MenuVersion = version;
        return Ok(new { merchantId, branchId, version }, "Online menu is now version " + version + ".");
    }

    public object SelfMonitor(JsonNode body)
    {
        string merchantId = Str(body, "MerchantId"), branchId = Str(body, "BranchId");
        if (merchantId == null || branchId == null) return Fail("MerchantId and BranchId are required.");
        lock (gate) BranchOf(merchantId, branchId).SelfSetting = body.DeepClone();
        return Ok(null, Bool(Str(body, "EnableBeginMessage")) ? "Customers now see: " + Str(body, "BeginMessage") : "No begin message shown.");
    }
}
