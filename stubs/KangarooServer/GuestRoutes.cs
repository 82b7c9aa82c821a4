// A branch's guests: the routes 008's GuestService calls on ServiceUrl. A guest saved with
// joinMembers becomes a member of the merchant (with verifyCode, the code last sent to its phone).
using System.Text.Json.Nodes;

static class GuestRoutes
{
    public static void Map(WebApplication app, Cloud cloud)
    {
        const string guests = "/api/vs/pos/guests/{merchantId}/{branchId}";
        IEnumerable<Guest> Of(string merchantId, string branchId) => cloud.Guests.Where(g => g.MerchantId == merchantId && g.BranchId == branchId);

        object Save(string merchantId, string branchId, JsonObject command)
        {
            lock (cloud)
            {
                long id = (long?)command["guestId"] ?? 0;
                var guest = id > 0 ? Of(merchantId, branchId).FirstOrDefault(g => g.Id == id) : new Guest { MerchantId = merchantId, BranchId = branchId };
                if (guest == null) return Cloud.Refuse("No such guest.");
                bool join = (bool?)command["joinMembers"] == true && guest.Member == null;
                string phone = (string)command["phone"] ?? guest.Phone, verifyCode = (string)command["verifyCode"];
                if (join && string.IsNullOrWhiteSpace(phone)) return Cloud.Refuse("A member needs a mobile number.");
                if (join && !string.IsNullOrEmpty(verifyCode) && cloud.VerifyCodes.GetValueOrDefault(phone) != verifyCode)
                    return Cloud.Refuse("The verification code is wrong.");
                guest.Take(command);
                if (id == 0)
                {
                    guest.Id = cloud.NextId();
                    cloud.Guests.Add(guest);
                }
                if (join) guest.Member = cloud.Join(guest, (string)command["hardwareCode"]);
                return Cloud.Reply(guest.Dto());
            }
        }
        app.MapPost(guests + "/guests", Save);
        app.MapPost(guests + "/guests-v2", Save);

        app.MapGet(guests + "/guests", (string merchantId, string branchId, string userName) =>
        {
            lock (cloud)
                return Cloud.Reply(new
                {
                    RecordList = Of(merchantId, branchId).Where(g => g.UserName?.Contains(userName ?? "", StringComparison.OrdinalIgnoreCase) == true)
                        .Select(g => g.Dto()).ToList()
                });
        });
        app.MapGet(guests + "/guests-all", (string merchantId, string branchId) =>
        {
            lock (cloud) return Cloud.Reply(new { RecordList = Of(merchantId, branchId).Select(g => g.Dto()).ToList() });
        });
        app.MapGet(guests + "/guests-count", (string merchantId, string branchId) =>
        {
            lock (cloud) return Cloud.Reply(Of(merchantId, branchId).Count());
        });
        app.MapGet(guests + "/guests-page", (string merchantId, string branchId, int pageSize, int pageIndex, string searchKey) =>
        {
            lock (cloud)
                return Cloud.Reply(new
                {
                    RecordList = Of(merchantId, branchId)
                        .Where(g => string.IsNullOrEmpty(searchKey) || g.UserName?.Contains(searchKey, StringComparison.OrdinalIgnoreCase) == true || g.Phone?.Contains(searchKey) == true)
                        .Skip(Math.Max(0, pageIndex - 1) * pageSize).Take(pageSize).Select(g => g.Dto()).ToList()
                });
        });
        app.MapGet(guests + "/guests/{id:long}", (string merchantId, string branchId, long id) =>
        {
            lock (cloud) return Cloud.Reply(Of(merchantId, branchId).FirstOrDefault(g => g.Id == id)?.Dto());
        });
        // Opens account sales for the guest, with the e-mail its statements go to.
        app.MapPost(guests + "/change-acc-sales", (string merchantId, string branchId, JsonObject command) =>
        {
            lock (cloud)
            {
                if (Of(merchantId, branchId).FirstOrDefault(g => g.Id == (long)command["guestId"]) is not { } guest) return Cloud.Refuse("No such guest.");
                guest.EnableAccountSales = true;
                guest.Email = (string)command["email"] ?? guest.Email;
                return Cloud.Reply(guest.Dto());
            }
        });
    }
}
