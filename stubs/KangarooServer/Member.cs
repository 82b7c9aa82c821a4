// A member of a merchant's loyalty scheme, joined from a guest of one of its branches; its name,
// mobile and e-mail are the guest's.
class Member
{
    public long CustomerId, JoinTime;
    public string MerchantId, BranchId, MemberCode, HardwareCode, Notes;
    /// <summary>The payment code the member app shows now; a new one replaces it.</summary>
    public string PaymentToken;
    public bool IsActive = true;
    public decimal Points;
    /// <summary>Stored value, in cents.</summary>
    public int Balance;
    public Guest Guest;
    public HashSet<string> UsedCoupons = new();

    /// <summary>The member as MemberBrieResp.</summary>
    public object Brief() => new
    {
        CustomerId = CustomerId.ToString(), MemberCode, Alias = Guest.UserName, Guest.Email, Region = Guest.PhoneRegion, Mobile = Guest.Phone,
        HardwareCode, GuestsInfo = Guest.Info()
    };

    /// <summary>The member as MemberInformationResp: balances, grade, rules and unused coupons.</summary>
    public object Information(Cloud cloud)
    {
        var merchant = cloud.Merchant(MerchantId);
        var coupons = cloud.Coupons(this).Select(Cloud.Json).ToList();
        return new
        {
            CustomerId = CustomerId.ToString(), CustomerName = Guest.UserName, Region = Guest.PhoneRegion, Mobile = Guest.Phone, Guest.Email,
            MemberCode, GradeCode = merchant["Grade:GradeCode"], GradeName1 = merchant["Grade:GradeName1"], GradeName2 = merchant["Grade:GradeName2"],
            Points = (int)Points, Balance, CouponCount = coupons.Count, IsActive, Notes, PointModeType = merchant["PointModeType"],
            RedeemRule = Cloud.Json(merchant.GetSection("RedeemRule")), HardwareCode, DefaultDiscount = merchant["Grade:DefaultDiscount"],
            CouponList = coupons, ExchangeRules = Cloud.Json(merchant.GetSection("ExchangeRules")), GuestsInfo = Guest.Info()
        };
    }
}
