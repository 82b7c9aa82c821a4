// What the stand-in cloud holds: what the local server posted, kept in memory, and what the cloud
// would hold from elsewhere (merchants, branches, sign-ins, loyalty rules), read from the settings
// under Merchants:<merchantId>. Handlers change it under lock (cloud).
using System.Text.Json.Nodes;

class Cloud
{
    public Cloud(IConfiguration settings) => Settings = settings;

    public IConfiguration Settings { get; }
    public List<Guest> Guests { get; } = new();
    public List<Member> Members { get; } = new();
    public Dictionary<string, GiftCard> GiftCards { get; } = new();
    /// <summary>How to undo each settled order, by the order number it was settled under.</summary>
    public Dictionary<string, Action> Settled { get; } = new();
    /// <summary>The mails and text messages the cloud would send, recorded instead.</summary>
    public List<object> Outbox { get; } = new();
    /// <summary>The last verification code sent to each login code (a mobile number).</summary>
    public Dictionary<string, string> VerifyCodes { get; } = new();
    /// <summary>Gateway sign-in tokens, to the merchant signed in.</summary>
    public Dictionary<string, string> Tokens { get; } = new();
    private long lastId = 1000;

    public long NextId() => ++lastId;

    public static object Reply(object data, string message = null) => new { Code = "1000", Message = message, Data = data };

    public static object Refuse(string message) => new { Code = "1001", Message = message, Data = (object)null };

    public IConfigurationSection Merchant(string merchantId) => Settings.GetSection("Merchants:" + merchantId);

    /// <summary>A settings section as JSON: a list when its keys are 0, 1, …, else an object.</summary>
    public static JsonNode Json(IConfigurationSection section)
    {
        var children = section.GetChildren().ToList();
        if (children.Count == 0) return section.Value;
        if (children.All(c => int.TryParse(c.Key, out _))) return new JsonArray(children.Select(Json).ToArray());
        var node = new JsonObject();
        foreach (var child in children) node[child.Key] = Json(child);
        return node;
    }

    public Member MemberByCode(string merchantId, string memberCode) =>
        Members.FirstOrDefault(m => m.MerchantId == merchantId && m.MemberCode == memberCode);

    public Member MemberById(string merchantId, long customerId) =>
        Members.FirstOrDefault(m => m.MerchantId == merchantId && m.CustomerId == customerId);

    /// <summary>The merchant's coupons (settings Coupons) the member has not used.</summary>
    public List<IConfigurationSection> Coupons(Member member) =>
        Merchant(member.MerchantId).GetSection("Coupons").GetChildren().Where(c => !member.UsedCoupons.Contains(c["CouponId"])).ToList();

    /// <summary>
    /// A guest joins the scheme: a member coded by the merchant's MemberCodeRule (prefix, number,
    /// suffix, padded to Length), or the member already holding the guest's mobile.
    /// </summary>
    public Member Join(Guest guest, string hardwareCode)
    {
        var member = Members.FirstOrDefault(m => m.MerchantId == guest.MerchantId && m.Guest.Phone == guest.Phone);
        if (member != null) return member;
        var rule = Merchant(guest.MerchantId).GetSection("MemberCodeRule");
        string prefix = rule["Prefix"] ?? "", suffix = rule["Suffix"] ?? "";
        string number = (Members.Count(m => m.MerchantId == guest.MerchantId) + 1).ToString();
        member = new Member
        {
            CustomerId = NextId(), MerchantId = guest.MerchantId, BranchId = guest.BranchId, Guest = guest, HardwareCode = hardwareCode,
            MemberCode = prefix + number.PadLeft(Math.Max(0, rule.GetValue("Length", 0) - prefix.Length - suffix.Length), '0') + suffix,
            JoinTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
        };
        Members.Add(member);
        return member;
    }
}
