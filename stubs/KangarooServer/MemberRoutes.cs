// Members, their stored value and points, verification codes and payment tokens: the routes 008's
// MemberService, MemberCardService, PointService and AuthService call on ServiceUrl, and the member
// app's own route for a payment token.
using System.Text.Json.Nodes;

static class MemberRoutes
{
    public static void Map(WebApplication app, Cloud cloud)
    {
        const string members = "/api/vs/merchant-member/{merchantId}";

        // By mobile (type Mobile) or by member or hardware code (type CardNumber); no match gives no data.
        app.MapGet(members + "/members/from-pad", (string merchantId, string searchKey, string type) =>
        {
            lock (cloud)
                return Cloud.Reply(cloud.Members.FirstOrDefault(m => m.MerchantId == merchantId && (type == "Mobile"
                    ? m.Guest.Phone == searchKey || m.Guest.PhoneRegion + m.Guest.Phone == searchKey
                    : m.MemberCode == searchKey || m.HardwareCode == searchKey))?.Information(cloud));
        });
        app.MapGet(members + "/members/from-pad/byMemberCode", (string merchantId, string memberCode) =>
        {
            lock (cloud) return Cloud.Reply(cloud.MemberByCode(merchantId, memberCode)?.Information(cloud));
        });
        app.MapPost(members + "/{customerId:long}/members", (string merchantId, long customerId, JsonObject command) =>
        {
            lock (cloud)
            {
                if (cloud.MemberById(merchantId, customerId) is not { } member) return Cloud.Refuse("No such member.");
                member.IsActive = (bool?)command["isActive"] ?? member.IsActive;
                member.Notes = (string)command["notes"] ?? member.Notes;
                return Cloud.Reply(null);
            }
        });
        // The members who joined at the branch: all of them, a page (pageIndex from 1) matching the search key, or their count.
        IEnumerable<Member> Joined(string merchantId, string branchId) => cloud.Members.Where(m => m.MerchantId == merchantId && m.BranchId == branchId);
        app.MapGet(members + "/members/list", (string merchantId, string branchId) =>
        {
            lock (cloud) return Cloud.Reply(new { RecordList = Joined(merchantId, branchId).Select(m => m.Brief()).ToList() });
        });
        app.MapGet(members + "/members/list/page", (string merchantId, string branchId, int pageSize, int pageIndex, string searchKey) =>
        {
            lock (cloud)
                return Cloud.Reply(new
                {
                    RecordList = Joined(merchantId, branchId)
                        .Where(m => string.IsNullOrEmpty(searchKey) || m.MemberCode.Contains(searchKey) || m.Guest.Phone?.Contains(searchKey) == true)
                        .Skip(Math.Max(0, pageIndex - 1) * pageSize).Take(pageSize).Select(m => m.Brief()).ToList()
                });
        });
        app.MapGet(members + "/members/count", (string merchantId, string branchId) =>
        {
            lock (cloud) return Cloud.Reply(Joined(merchantId, branchId).Count());
        });
        app.MapGet("/api/vs/manage-member/{merchantId}/member-code-rules", (string merchantId) =>
            Cloud.Reply(Cloud.Json(cloud.Merchant(merchantId).GetSection("MemberCodeRule"))));
        // The kitchen screen's member display, for a comma-separated list of member codes.
        app.MapGet(members + "/{branchId}/member-byMemberCodes", (string merchantId, string memberCodes) =>
        {
            var grade = cloud.Merchant(merchantId).GetSection("Grade");
            lock (cloud)
                return Cloud.Reply(new
                {
                    RecordList = (memberCodes ?? "").Split(',').Select(code => cloud.MemberByCode(merchantId, code)).Where(m => m != null)
                        .Select(m => new
                        {
                            MemberId = m.CustomerId, m.MemberCode, MemberName = m.Guest.UserName, GradeCode = grade["GradeCode"],
                            GradeName1 = grade["GradeName1"], GradeName2 = grade["GradeName2"], BgColor = grade["BgColor"], m.CustomerId, GuestsId = m.Guest.Id
                        }).ToList()
                });
        });

        const string cards = "/api/vs/merchant-card/{merchantId}";
        app.MapPost(cards + "/hardware-modify", (string merchantId, JsonObject command) =>
        {
            lock (cloud)
            {
                string hardwareCode = (string)command["hardwareCode"];
                if (cloud.MemberByCode(merchantId, (string)command["memberCode"]) is not { } member) return Cloud.Refuse("No such member.");
                if (cloud.Members.Any(m => m != member && m.MerchantId == merchantId && !string.IsNullOrEmpty(hardwareCode) && m.HardwareCode == hardwareCode))
                    return Cloud.Refuse("The hardware code belongs to another member.");
                member.HardwareCode = hardwareCode;
                return Cloud.Reply(null);
            }
        });
        // A change of stored value (cents); a top-up matching a recharge strategy also gets its gift amount.
        app.MapPost(cards + "/fund-activities/{customerId:long}", (string merchantId, long customerId, JsonObject command) =>
        {
            lock (cloud)
            {
                if (cloud.MemberById(merchantId, customerId) is not { } member) return Cloud.Refuse("No such member.");
                int amount = (int)command["amount"];
                if (member.Balance + amount < 0) return Cloud.Refuse("Not enough stored value.");
                var strategy = cloud.Merchant(merchantId).GetSection("RechargeStrategies").GetChildren()
                    .FirstOrDefault(s => amount > 0 && s.GetValue<int>("RechargeAmount") == amount);
                member.Balance += amount + (strategy?.GetValue<int>("GiftAmount") ?? 0);
                return Cloud.Reply(new { });
            }
        });
        app.MapGet(cards + "/recharge-strategies", (string merchantId) =>
            Cloud.Reply(new { RecordList = Cloud.Json(cloud.Merchant(merchantId).GetSection("RechargeStrategies")) ?? new JsonArray() }));

        // A change of points: "point" from the point activity, "intPoint" in hundredths from the points adjustment.
        app.MapPost("/api/vs/merchant-point/{merchantId}/points-activities/{customerId:long}", (string merchantId, long customerId, JsonObject command) =>
        {
            lock (cloud)
            {
                if (cloud.MemberById(merchantId, customerId) is not { } member) return Cloud.Refuse("No such member.");
                decimal points = command["intPoint"] != null ? (int)command["intPoint"] / 100m : (decimal)command["point"];
                if (member.Points + points < 0) return Cloud.Refuse("Not enough points.");
                member.Points += points;
                return Cloud.Reply(null);
            }
        });

        // A text message with a code to the login code (a mobile), recorded in the outbox.
        app.MapPost("/api/vs/auth/verification-code", (JsonObject command) =>
        {
            string loginCode = (string)command["loginCode"];
            if (string.IsNullOrWhiteSpace(loginCode)) return Cloud.Refuse("loginCode is required.");
            string code = Random.Shared.Next(100000, 1000000).ToString();
            lock (cloud)
            {
                cloud.VerifyCodes[loginCode] = code;
                cloud.Outbox.Add(new { Kind = "verification-code", To = loginCode, Body = code, Time = DateTime.Now });
            }
            return Cloud.Reply(null, "Sent.");
        });
        // Paying by stored value: the payment key is the code last sent to the member's mobile.
        app.MapPost("/api/vs/auth/{merchantId}/payment-verify-ino", (string merchantId, JsonObject command) =>
        {
            lock (cloud)
            {
                if (cloud.MemberByCode(merchantId, (string)command["memberCode"]) is not { } member) return Cloud.Refuse("No such member.");
                if (string.IsNullOrEmpty((string)command["paymentKey"]) || cloud.VerifyCodes.GetValueOrDefault(member.Guest.Phone) != (string)command["paymentKey"])
                    return Cloud.Refuse("The payment key is wrong.");
                return member.Balance < (int)command["amount"] ? Cloud.Refuse("Not enough stored value.") : Cloud.Reply(null);
            }
        });
        // A member pays by the payment code the member app shows: the token the member was issued last.
        app.MapGet("/api/vs/pos-auth/payment-token-verify-info", (HttpRequest request, long customerId, string paymentToken) =>
        {
            lock (cloud)
            {
                if (cloud.MemberById(request.Headers["MerchantId"], customerId) is not { } member) return Cloud.Refuse("No such member.");
                return string.IsNullOrEmpty(paymentToken) || member.PaymentToken != paymentToken ? Cloud.Refuse("The payment token is wrong.") : Cloud.Reply(null);
            }
        });
        // The member app asks for a payment code (the customers' own route).
        app.MapPost("/customer/{merchantId}/{customerId:long}/payment-token", (string merchantId, long customerId) =>
        {
            lock (cloud)
            {
                if (cloud.MemberById(merchantId, customerId) is not { } member) return Cloud.Refuse("No such member.");
                member.PaymentToken = Guid.NewGuid().ToString("N");
                return Cloud.Reply(new { member.PaymentToken });
            }
        });
    }
}
