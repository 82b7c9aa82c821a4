/*
 * Tests the program's calls to outside services against a local HTTP server whose handler turns
 * each request's text into a status code and a JSON body; the service address settings are pointed
 * at its Url. Price tables are synced from changing cloud answers and then used to price an item,
 * pricing rules are also tried on their own, a gift card payment is checked with the CRM, and the
 * menu sold-out sync runs while a sale happens inside its request. Each test builds its own kernel
 * with TestDb.Program, but the address settings are static, so each test sets them again before
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Facade.MenuSync;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Dommain.PriceTable;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Xunit;

namespace Ralvario.Tests.Online
{
    public class OnlineTests
    {
        /// <summary>
        /// Builds a rule that applies only to item OL1, item type 1 and one channel (1 unless
        /// given), so a call for another item or channel shows whether the rule is skipped.
        /// </summary>
        private static PriceTableConfigDTO Rule(PriceTypeEnum type, decimal amount, RoundingTypeEnum rounding = RoundingTypeEnum.NONE, int centOff = 0, decimal rate = 0, int channel = 1) => new PriceTableConfigDTO
        {
            PriceType = type, Amount = amount, Rate = rate, RoundingType = rounding, CentOff = centOff,
            ItemCodes = new List<string> { "OL1" }, ItemTypes = new List<int> { 1 }, Channels = new List<int> { channel }
        };

        [Fact]
        public void CloudPriceTablesAreSyncedAndPriceTheItem()
        {
            var kernel = TestDb.Program();
            // A local table that the cloud's first answer does not list, so the sync is expected
            // to stop it.
            kernel.Get<IPriceTableConfigRepository>().Add(new PriceTableConfig { PriceTableCode = "OLT0", PriceTableName = "Gone", ItemCodes = "OL1" });
            var failing = false;
            // While failing is false, the answer holds OLT1 as live (type 1, amount 1.5) and OLT2
            // with StopFlag set; setting failing to true makes the same server answer 500.
            using var cloud = new CloudStandIn(_ => failing ? (500, "{}") : (200,
                "{\"Code\":\"1000\",\"Data\":[{\"PriceTableCode\":\"OLT1\",\"PriceType\":1,\"Amount\":1.5,\"ItemCodes\":[\"OL1\"],\"Channels\":[1],\"ItemTypes\":[1],\"Version\":1}," +
                "{\"PriceTableCode\":\"OLT2\",\"StopFlag\":true,\"PriceType\":1,\"Amount\":5,\"ItemCodes\":[\"OL1\"],\"Channels\":[1],\"ItemTypes\":[1],\"Version\":1}]}"));
            QuokkaStaticConfig.Settings.EagleServiceUrl = cloud.Url;
            var sync = kernel.Get<SyncPriceTableConfigFacade>();
            var prices = kernel.Get<IPriceTableConfigService>();

            sync.SyncOnlinePriceTableConfig();
            // One sync makes exactly one request, and its path carries the merchant and branch
            // (m1/b1).
            Assert.StartsWith("GET /api/vs/priceTable/branch-priceTableConfigs/m1/b1", cloud.Requests.Single());
            // The live table is added, the stopped one is not, and a local table the cloud no longer lists is stopped.
            var rules = prices.ListPriceTableConfigDTOs().Where(x => x.PriceTableCode.StartsWith("OLT")).ToList();
            Assert.Equal("OLT1", Assert.Single(rules).PriceTableCode);
            // The OLT1 rule takes 1.5 off the base price of 12, so 12 - 1.5 = 10.5 is expected for
            // the POS channel.
            Assert.Equal(10.5m, prices.GetPrice("OL1", rules, PriceTableConfigItemTypeEnum.ITEM, prices.GetPriceTableChannel("ralvario-pos"), 12m, 12m));

            // A cloud failure changes nothing locally.
            failing = true;
            sync.SyncOnlinePriceTableConfig();
            // After the failed sync, ListPriceTableConfig is expected to throw while the DTO list
            // still holds OLT1, so the failure removed nothing.
            Assert.Throws<Exception>(() => prices.ListPriceTableConfig());
            Assert.Contains(prices.ListPriceTableConfigDTOs(), x => x.PriceTableCode == "OLT1");

            // Once no local table is live, a stopped cloud table is still not added.
            int calls = 0;
            // The calls counter picks the answer: the first sync gets an empty list, which stops
            // OLT1, and the second gets live OLT3 and stopped OLT4.
            using var later = new CloudStandIn(_ => (200, calls++ == 0 ? "{\"Code\":\"1000\",\"Data\":[]}" :
                "{\"Code\":\"1000\",\"Data\":[{\"PriceTableCode\":\"OLT3\",\"PriceType\":1,\"Amount\":1,\"ItemCodes\":[\"OL1\"],\"Channels\":[1],\"ItemTypes\":[1],\"Version\":1}," +
                "{\"PriceTableCode\":\"OLT4\",\"StopFlag\":true,\"PriceType\":1,\"Amount\":5,\"ItemCodes\":[\"OL1\"],\"Channels\":[1],\"ItemTypes\":[1],\"Version\":1}]}"));
            QuokkaStaticConfig.Settings.EagleServiceUrl = later.Url;
            sync.SyncOnlinePriceTableConfig();
            // After the empty answer no OLT table is left live.
            Assert.Empty(prices.ListPriceTableConfigDTOs().Where(x => x.PriceTableCode.StartsWith("OLT")));
            sync.SyncOnlinePriceTableConfig();
            // Of the two tables in the second answer only OLT3 is added, even with no local table
            // live.
            Assert.Equal("OLT3", Assert.Single(prices.ListPriceTableConfigDTOs().Where(x => x.PriceTableCode.StartsWith("OLT"))).PriceTableCode);
        }

        [Fact]
        public void PriceRulesRoundTakeCentsOffAndAMarkupWinsOverDiscounts()
        {
            var prices = TestDb.Program().Get<IPriceTableConfigService>();
            // The final argument, 11.5, stays the same in every call below; only the base price,
            // channel and rules change.
            decimal Price(decimal price, PriceTableChannelEnum channel, params PriceTableConfigDTO[] rules) =>
                prices.GetPrice("OL1", rules.ToList(), PriceTableConfigItemTypeEnum.ITEM, channel, price, 11.5m);
            var pos = PriceTableChannelEnum.RalvarioPOS;
            var less = Rule(PriceTypeEnum.Single_Discount, 2.26m, RoundingTypeEnum.FIFTY_CENT, centOff: 10);   // 9.74 -> 9.5 -> 9.40
            var tenth = Rule(PriceTypeEnum.Proportional_Discount, 0, RoundingTypeEnum.FIVE_CENT, rate: 10);    // 10.80
            var fixedPrice = Rule(PriceTypeEnum.Fixed_Price, 15m, RoundingTypeEnum.ONE_DOLLAR);                // 15 + 0.5 -> 16

            // Of the two discounts, the lower result (9.40 against 10.80) is the price.
            Assert.Equal(9.40m, Price(12m, pos, less, tenth));
            // Adding the fixed price rule gives 16, above both discounts, so the markup is taken
            // over them.
            Assert.Equal(16m, Price(12m, pos, less, tenth, fixedPrice));
            // The rule lists only channel 1 and the kiosk call keeps the base price of 12.
            Assert.Equal(12m, Price(12m, PriceTableChannelEnum.RalvarioKiosk, less));
            // A discount of 20 on 12 would go below zero; the price stops at 0.
            Assert.Equal(0m, Price(12m, pos, Rule(PriceTypeEnum.Single_Discount, 20m)));
            Assert.Equal(PriceTableChannelEnum.RalvarioKiosk, prices.GetPriceTableChannel("ralvario-pos_pad"));
            Assert.Equal(PriceTableChannelEnum.None, prices.GetPriceTableChannel("other"));
        }

        [Fact]
        public void AGiftCardPaymentIsCheckedWithTheCrm()
        {
            var cards = TestDb.Program().Get<IGiftCardService>();
            // The server accepts (Code 1000) only a body with paymentAmount 2000; any other amount
            // gets Code 1001 with the message the test checks.
            using var crm = new CloudStandIn(r => r.Contains("\"paymentAmount\":2000")
                ? (200, "{\"Code\":\"1000\"}")
                : (200, "{\"Code\":\"1001\",\"Message\":\"Insufficient balance\"}"));
            StaticConfig.Settings.ServiceUrl = crm.Url;

            // The amount is passed as 2000, and the body must carry the same number for the check
            // to pass.
            Assert.True(cards.GiftCardBalanceVerification("GC-1", 2000).isSuccess());
            var refused = cards.GiftCardBalanceVerification("GC-1", 8000);
            Assert.False(refused.isSuccess());
            Assert.Equal("Insufficient balance", refused.Message);
            // The first request is the accepted one; the path and the merchant and card fields in
            // its body are checked.
            var sent = crm.Requests.First();
            Assert.StartsWith("POST /api/vs/merchant-card/gift-card/balance-verification", sent);
            Assert.Contains("\"merchantId\":\"m1\"", sent);
            Assert.Contains("\"cardCode\":\"GC-1\"", sent);

            // An unreachable CRM is a failure, not an exception.
            crm.Dispose();
            // After Dispose nothing listens at the Url; the call returns a failed result instead
            // of throwing.
            Assert.False(cards.GiftCardBalanceVerification("GC-1", 2000).isSuccess());
        }

        [Fact]
        public void ASaleMadeWhileTheSoldOutIsSentKeepsItsStock()
        {
            var kernel = TestDb.Program();
            var items = kernel.Get<IMenuItemService>();
            (QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId) = ("m1", "b1");
            // The item starts sold out with its sync flag set and 2 in stock, so the sold-out job
            // picks it up.
            items.Add(new MenuItem { ItemCode = "OL9", Description1 = "Pie", Active = true, SoldOut = true, SoldOutSyncFlag = true, StockControl = true, StockQty = 2 });
            // The till sells a pie while the job's sold-out request is with the platform.
            using var online = new CloudStandIn(r =>
            {
                // Only the request that names OL9 triggers the sale, so the stock changes while
                // that request is still open.
                if (r.Contains("\"OL9\""))
                {
                    // The sale inside the handler gets its own merchant and branch context before
                    // updating the stock.
                    RequestContext.SetValue("m1", "b1");
                    items.UpdateMenuItemStock(items.GetById("OL9"), -1);
                }
                return (200, "{\"Code\":\"1000\"}");
            });
            QuokkaStaticConfig.Settings.EagleServiceUrl = online.Url;

            kernel.Get<MenuSyncDealFacade>().SyncMenuItemSoldOut();
            // The flag is cleared after the request returns, so the test polls up to 100 × 50 ms,
            // about five seconds.
            for (int i = 0; i < 100 && items.GetById("OL9").SoldOutSyncFlag; i++) Thread.Sleep(50);
            Assert.False(items.GetById("OL9").SoldOutSyncFlag);
            // Stock 2 less the one sold gives 1: clearing the sync flag must not write back the
            // stock read before the sale.
            Assert.Equal(1m, items.GetById("OL9").StockQty);
        }
    }
}
