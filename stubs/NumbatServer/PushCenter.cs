using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NumbatServer;

/// <summary>
/// The push centre, which passes a branch's contacts, accounts, invoices and credit notes on to its
/// accounting (Xero) through the push channel the head office sets up. Every pushed item becomes a
/// record; while the channel is not connected (no client id, not enabled, or stopped) a record waits
/// with no third-party status until it is pushed again.
/// </summary>
public static class PushCenter
{
    // BuzType of the records.
    private const int Contact = 1, Account = 2, Invoice = 3, CreditNote = 4;

    private static long lastId;
    private static readonly ConcurrentDictionary<string, JsonObject> Channels = new();
    private static readonly ConcurrentDictionary<string, string> AccountIds = new();
    private static readonly List<PushRecord> Records = new();

    public static void Map(WebApplication app)
    {
        // Head office: the branch's push channel (PushMode 4 keeps the records on the branch, 5 here;
        // ClientId, ClientSecret, PushEnable, StopFlag).
        app.MapPut("/headoffice/{merchantId}/{branchId}/push-center/channel", (string merchantId, string branchId, JsonObject channel) =>
        {
            channel["Id"] = Interlocked.Increment(ref lastId);
            Channels[merchantId + "/" + branchId] = channel;
            return Reply.Ok("Push channel set.", channel);
        });

        app.MapGet("/api/vs/push-center/{merchantId}/{branchId}/{sourceType}/{pushType}/channel-config", (string merchantId, string branchId) =>
            Channels.TryGetValue(merchantId + "/" + branchId, out var channel) ? Reply.Ok(null, channel) : Reply.Ok("No push channel set for this branch.", null));

        app.MapPost("/api/vs/push-center/{merchantId}/push-customer", (string merchantId, JsonObject req) =>
        {
            var contacts = req["Contacts"]?.AsArray() ?? new JsonArray();
            Add(merchantId, (string)req["BranchId"], Contact, contacts, _ => null);
            return Reply.Ok(null, new { Result = true, Message = contacts.Count + " contacts received." });
        });

        // Pay types and item or category accounts: each code gets the merchant's account of that code.
        foreach (var path in new[] { "xero/push-paytype", "xero/push-account" })
        {
            app.MapPost("/api/vs/push-center/{merchantId}/" + path, (string merchantId, JsonObject req) =>
            {
                var accounts = req["Accounts"]?.AsArray() ?? new JsonArray();
                Add(merchantId, (string)req["BranchId"], Account, accounts, _ => null);
                return Reply.Ok(null, accounts.Select(a => new
                {
                    AccountID = AccountIds.GetOrAdd(merchantId + "/" + (string)a["Code"], _ => Guid.NewGuid().ToString()),
                    OriginBuzPayCode = (string)a["OriginBuzPayCode"],
                    Code = (string)a["Code"],
                    Name = (string)a["Name"],
                    Status = "ACTIVE"
                }));
            });
        }

        app.MapPost("/api/vs/push-center/{merchantId}/push-invoices", (string merchantId, JsonObject req) =>
        {
            var added = Add(merchantId, (string)req["branchId"], Invoice, req["invoices"]?.AsArray() ?? new JsonArray(), i => (string)i["InvoiceDate"]);
            return Reply.Ok(null, added.Select(r => new { r.Id, OriBuzId = (string)JsonNode.Parse(r.RequestJson)["OriBuzId"], r.Msg }));
        });

        app.MapPost("/api/vs/push-center/{merchantId}/push-credit-note", (string merchantId, JsonObject req) =>
        {
            var added = Add(merchantId, (string)req["branchId"], CreditNote, req["creditNotes"]?.AsArray() ?? new JsonArray(), c => (string)c["BuzDate"]);
            return Reply.Ok(null, new { Result = true, Message = added.Count + " credit notes received." });
        });

        // The invoice records of a merchant by id, with their third-party status.
        app.MapPost("/api/vs/push-center/xero-resp", (JsonObject req) =>
        {
            var ids = Ids(req);
            lock (Records) return Reply.Ok(null, new { RecordList = Records.Where(r => r.MerchantId == (string)req["merchantId"] && ids.Contains(r.Id)).ToList() });
        });

        // The branch's records, newest first; without pageNo and pageSize all of them.
        app.MapGet("/api/vs/push-center/{merchantId}/{branchId}/{sourceType}/{pushType}/records", (string merchantId, string branchId, int? pageNo, int? pageSize) =>
        {
            lock (Records)
            {
                var list = Records.Where(r => r.MerchantId == merchantId && r.BranchId == branchId).OrderByDescending(r => r.Id).ToList();
                if (pageNo != null && pageSize != null) list = list.Skip((pageNo.Value - 1) * pageSize.Value).Take(pageSize.Value).ToList();
                return Reply.Ok(null, list);
            }
        });

        // Push the given records again, through the channel as it is now.
        app.MapPost("/api/vs/push-center/reset-record", (JsonObject req) =>
        {
            var ids = Ids(req);
            lock (Records)
            {
                var again = Records.Where(r => ids.Contains(r.Id)).ToList();
                again.ForEach(Push);
                return Reply.Ok(null, again);
            }
        });
    }

    private static HashSet<long> Ids(JsonObject req) => (req["ids"]?.AsArray() ?? new JsonArray()).Select(x => (long)x).ToHashSet();

    private static List<PushRecord> Add(string merchantId, string branchId, int buzType, JsonArray items, Func<JsonNode, string> buzDate)
    {
        var batch = Guid.NewGuid().ToString("N").Substring(0, 12);
        var added = items.Select(item => new PushRecord
        {
            Id = Interlocked.Increment(ref lastId),
            MerchantId = merchantId,
            BranchId = branchId,
            SourceType = 1,
            PushType = 1,
            BuzType = buzType,
            BuzDate = (buzDate(item) ?? DateTime.Now.ToString("yyyy-MM-dd")).Split(' ')[0],
            BatchNo = batch,
            RequestJson = item.ToJsonString()
        }).ToList();
        added.ForEach(r => { r.DataMainId = r.Id; Push(r); });
        lock (Records) Records.AddRange(added);
        return added;
    }

    /// <summary>
    /// What the accounting answers: contacts and accounts are active, an invoice is paid when its
    /// payments cover its amount (else only authorised), a credit note is authorised.
    /// </summary>
    private static void Push(PushRecord record)
    {
        Channels.TryGetValue(record.MerchantId + "/" + record.BranchId, out var channel);
        bool connected = channel != null && !string.IsNullOrEmpty((string)channel["ClientId"])
                         && ((bool?)channel["PushEnable"] ?? false) && !((bool?)channel["StopFlag"] ?? false);
        if (!connected)
        {
            record.ThirdStatus = null;
            record.Msg = "The push channel of the branch is not connected.";
            return;
        }
        var item = JsonNode.Parse(record.RequestJson);
        record.ThirdStatus = record.BuzType switch
        {
            Invoice => (decimal?)item["PaidAmount"] >= (decimal?)item["Amount"] ? "PAID" : "AUTHORISED",
            CreditNote => "AUTHORISED",
            _ => "ACTIVE"
        };
        record.Msg = "";
        record.PushDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        record.ReceivedData = JsonSerializer.Serialize(new { Status = record.ThirdStatus, ClientId = (string)channel["ClientId"] });
    }
}
