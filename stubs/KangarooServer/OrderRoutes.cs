// Orders settled with a member or gift card, coupons, refunds and mails: the routes 008's
// SettlementService and CouponService, 014's ReportFacade and 033's AccountSalesService call on
// ServiceUrl. Money in cents; a settled order takes stored value, points, a coupon and gift card
// amounts, and its cancel gives them back. Mails are recorded in the outbox (GET /outbox).
using System.Text.Json.Nodes;

static class OrderRoutes
{
    public static void Map(WebApplication app, Cloud cloud)
    {
        app.MapPost("/api/vs/order/order-payment", (JsonObject command) =>
        {
            string merchantId = (string)command["merchantId"], branchId = (string)command["branchId"], orderNo = (string)command["orderNo"];
            string memberCode = (string)command["memberCode"], couponId = ((long?)command["useCouponId"] ?? 0).ToString();
            int balance = (int)command["useBalanceAmount"];
            decimal points = (int)command["redeemPoint"] + (int)command["exchangeUsePoint"];
            // Gift card payments (payment method 1, the card code in paymentRelateInfo) and the gift card deduction.
            var spends = (command["paymentItemList"] as JsonArray ?? new JsonArray()).Where(p => (int)p["paymentMethod"] == 1)
                .Select(p => (Code: (string)p["paymentRelateInfo"], Cents: (int)p["paidAmount"])).ToList();
            if ((int?)command["giftCardUseAmount"] > 0) spends.Add(((string)command["giftCardCode"], (int)command["giftCardUseAmount"]));
            lock (cloud)
            {
                if (string.IsNullOrEmpty(orderNo) || cloud.Settled.ContainsKey(orderNo)) return Cloud.Refuse($"Order {orderNo} is already settled.");
                var member = string.IsNullOrEmpty(memberCode) ? null : cloud.MemberByCode(merchantId, memberCode);
                if (member == null && (!string.IsNullOrEmpty(memberCode) || balance > 0 || points > 0)) return Cloud.Refuse($"No member {memberCode}.");
                if (member != null && (member.Balance < balance || member.Points < points)) return Cloud.Refuse("Not enough stored value or points.");
                var cards = spends.Select(s => (Card: cloud.GiftCards.GetValueOrDefault(s.Code ?? ""), s.Cents)).ToList();
                if (cards.FirstOrDefault(c => c.Card?.MerchantId != merchantId || !c.Card.Usable(c.Cents)) is { Cents: > 0 } refused)
                    return Cloud.Refuse($"Gift card {refused.Card?.CardCode} cannot pay {refused.Cents / 100m:0.00}.");

                if (member != null)
                {
                    member.Balance -= balance;
                    member.Points -= points;
                    if (couponId != "0") member.UsedCoupons.Add(couponId);
                }
                foreach (var (card, cents) in cards) card.Move(-cents / 100m, 2, "Payment", branchId);
                cloud.Settled[orderNo] = () =>
                {
                    if (member != null)
                    {
                        member.Balance += balance;
                        member.Points += points;
                        member.UsedCoupons.Remove(couponId);
                    }
                    foreach (var (card, cents) in cards) card.Move(cents / 100m, 3, "Refund", branchId);
                };
                return Cloud.Reply(null);
            }
        });
        app.MapPost("/api/vs/order/order-cancel", (JsonObject command) =>
        {
            lock (cloud)
            {
                if (!cloud.Settled.Remove((string)command["orderNo"] ?? "", out var undo)) return Cloud.Refuse($"Order {command["orderNo"]} is not settled.");
                undo();
                return Cloud.Reply(null);
            }
        });

        // The member's unused coupons the order total (cents) reaches, with the discount each gives
        // (CouponType 3 takes CouponValue percent, others CouponValue cents), and the merchant's point rules.
        app.MapPost("/api/vs/coupon-right/{merchantId}/valid-preferential/{customerId:long}", (string merchantId, long customerId, JsonObject query) =>
        {
            int total = (int)query["totalAmount"];
            lock (cloud)
            {
                if (cloud.MemberById(merchantId, customerId) is not { } member) return Cloud.Refuse("No such member.");
                var merchant = cloud.Merchant(merchantId);
                var coupons = cloud.Coupons(member).Where(c => total >= c.GetValue("MinConsumeAmount", 0)).Select(c =>
                {
                    decimal value = c.GetValue("CouponValue", 0m);
                    var coupon = Cloud.Json(c).AsObject();
                    coupon["PrivilegeAmount"] = (int)(c.GetValue("CouponType", 1) == 3 ? total * value / 100 : Math.Min(value, total));
                    return coupon;
                }).ToList();
                return Cloud.Reply(new
                {
                    CustomerId = customerId.ToString(), MerchantId = merchantId, Point = member.Points,
                    MaxPrivilege = coupons.Select(c => (int)c["PrivilegeAmount"]).DefaultIfEmpty().Max(),
                    PointModeType = merchant.GetValue("PointModeType", 0), PointModeProduct = merchant.GetValue("PointModeProduct", false),
                    CouponList = coupons, ExchangeRules = Cloud.Json(merchant.GetSection("ExchangeRules")),
                    RedeemRule = Cloud.Json(merchant.GetSection("RedeemRule")), RewardRule = Cloud.Json(merchant.GetSection("RewardRule"))
                });
            }
        });
        app.MapPost("/api/vs/coupon-right/{merchantId}/refund", (string merchantId, JsonObject command) =>
        {
            lock (cloud)
                return cloud.MemberByCode(merchantId, (string)command["memberCode"])?.UsedCoupons.Remove((string)command["couponId"] ?? "") == true
                    ? Cloud.Reply(null) : Cloud.Refuse("The member has not used this coupon.");
        });
        // Points given back, in hundredths.
        app.MapPost("/api/vs/merchant-point/{merchantId}/refund", (string merchantId, JsonObject command) =>
        {
            lock (cloud)
            {
                if (cloud.MemberByCode(merchantId, (string)command["memberCode"]) is not { } member) return Cloud.Refuse("No such member.");
                member.Points += (int)command["refundPoints"] / 100m;
                return Cloud.Reply(null);
            }
        });

        foreach (var kind in new[] { "invoice-email", "statement-email", "daily-report" })
            app.MapPost("/api/vs/order/{merchantId}/" + kind, (string merchantId, JsonObject mail) =>
            {
                if (string.IsNullOrWhiteSpace((string)mail["email"])) return Cloud.Refuse("No e-mail address.");
                lock (cloud) cloud.Outbox.Add(new { Kind = kind, MerchantId = merchantId, To = (string)mail["email"], Body = mail, Time = DateTime.Now });
                return Cloud.Reply(null, "Sent to " + mail["email"]);
            });
        // The stand-in's own route: what the cloud would have mailed or texted.
        app.MapGet("/outbox", () =>
        {
            lock (cloud) return Cloud.Reply(cloud.Outbox.ToList());
        });
    }
}
