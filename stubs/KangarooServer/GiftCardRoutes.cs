// Gift cards: the routes 008's GiftCardService calls on ServiceUrl. Activation sells a card for its
// sale amount (cents), which is then its value and balance, valid for GiftCardValidityMonths; the
// order payment (OrderRoutes) spends it.
using System.Text.Json.Nodes;

static class GiftCardRoutes
{
    public static void Map(WebApplication app, Cloud cloud)
    {
        const string giftCards = "/api/vs/merchant-card/gift-card";
        GiftCard Card(string merchantId, string cardCode) =>
            cardCode != null && cloud.GiftCards.TryGetValue(cardCode, out var card) && card.MerchantId == merchantId ? card : null;

        app.MapGet(giftCards + "/info", (string merchantId, string cardCode) =>
        {
            lock (cloud) return Cloud.Reply(Card(merchantId, cardCode)?.Info());
        });
        app.MapPost(giftCards + "/activation", (JsonObject command) =>
        {
            string cardCode = (string)command["cardCode"];
            int saleAmount = (int)command["saleAmount"];
            if (string.IsNullOrWhiteSpace(cardCode) || saleAmount <= 0) return Cloud.Refuse("A card code and a sale amount are required.");
            lock (cloud)
            {
                if (cloud.GiftCards.ContainsKey(cardCode)) return Cloud.Refuse($"Gift card {cardCode} is already activated.");
                int months = cloud.Settings.GetValue("GiftCardValidityMonths", 12);
                var card = new GiftCard
                {
                    MerchantId = (string)command["merchantId"], BranchId = (string)command["branchId"], CardCode = cardCode,
                    PhoneRegion = (string)command["phoneRegion"], PhoneNumber = (string)command["phoneNumber"], CardValue = saleAmount / 100m,
                    SalePrice = saleAmount / 100m, ValidityTerm = months, ActivationDate = DateTime.Now, ExpireDate = DateTime.Now.AddMonths(months)
                };
                card.Move(card.CardValue, 1, "Activation", card.BranchId);
                cloud.GiftCards[cardCode] = card;
                return Cloud.Reply(card.Info());
            }
        });
        // The card's activities between the dates (either may be left out), newest first, a page at a time.
        app.MapGet(giftCards + "/actvities", (string merchantId, string cardCode, DateTime? startDate, DateTime? endDate, int? page, int? pageSize) =>
        {
            lock (cloud)
            {
                if (Card(merchantId, cardCode) is not { } card) return Cloud.Refuse("No such gift card.");
                int size = pageSize ?? 50, current = page ?? 1;
                var rows = card.Activities.Where(a => (startDate == null || a.Time >= startDate) && (endDate == null || a.Time < endDate.Value.AddDays(1)))
                    .OrderByDescending(a => a.Time).ToList();
                return Cloud.Reply(new
                {
                    RecordList = rows.Skip((current - 1) * size).Take(size).Select(a => new
                    {
                        card.MerchantId, a.BranchId, card.CardCode, ActivityType = a.Type, ActivityTypeName = a.Name, BuzTime = a.Time, a.Amount
                    }).ToList(),
                    ItemCount = rows.Count, CurrentPage = current, Pages = (rows.Count + size - 1) / size
                });
            }
        });
        // Whether the card can pay the amount (cents); the card has no password here, so the payment check is the balance check.
        object Verify(JsonObject command)
        {
            lock (cloud)
            {
                var card = Card((string)command["merchantId"], (string)command["cardCode"]);
                if (card == null) return Cloud.Refuse("No such gift card.");
                return card.Usable((int)command["paymentAmount"]) ? Cloud.Reply(null) : Cloud.Refuse($"Gift card {card.CardCode} has {card.CardBalance:0.00} left or has expired.");
            }
        }
        app.MapPost(giftCards + "/payment-verification", Verify);
        app.MapPost(giftCards + "/balance-verification", Verify);
    }
}
