/*
 * Exercises the CRM facades of a program kernel against a cloud server process from
 * SyncToolTests.Cloud, whose URL goes into StaticConfig.Settings.ServiceUrl before any facade
 * call. The tests create a member or a gift card through the facades. They pay an order through
 * PayOrder, which runs the POS balance-then-checkout path. Then they check the balances or
 * payment-token verdicts that come back from the cloud. Each test disposes the cloud in a finally
 * block or through using.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.GiftCard;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Request.GiftCard;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Tests.Sync;
using Xunit;

namespace Ralvario.Tests.Crm
{
    /// <summary>
    /// The CRM jobs of 014's facades against the cloud stand-in (stubs/KangarooServer), started on a
    /// free port that ServiceUrl points at.
    /// </summary>
    public class CrmTests
    {
        /// <summary>An order of 25.00 on the table for the member (or none), paid by the given payments.</summary>
        private static void PayOrder(IKernel kernel, string tableNo, string memberCode, params PayAcctItem[] payments)
        {
            // Balance places the order, and the checkout below takes its OrderNo. The items total
            // 25, so callers' payments must add up to 25.
            var order = kernel.Get<BalanceFacade>().Balance(new BalanceReq
            {
                TableNo = tableNo, Persons = 1, OpName = "Ann", MachineID = "RalvarioPos1", SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS,
                OrderType = OrderTypeEnum.TableServiceDineIn, PayAfterDinner = true, Amount = 25m, MemberID = memberCode,
                Items = new List<BalanceItem> { new BalanceItem { ItemCode = "C1", Qty = 1, Price = 25m } }
            });
            // CheckOut needs the order's OrderVersion as it stands after Balance, so it is read
            // fresh from OrderQueryFacade.
            kernel.Get<CheckOutFacade>().CheckOut(new PayCommand
            {
                OrderNo = order.OrderNo, TableNo = tableNo, OpName = "Ann", MachineID = "RalvarioPos1", OpFrom = SourceKindEnum.POS,
                OrderVersion = kernel.Get<OrderQueryFacade>().GetOrder(order.OrderNo).OrderVersion, PaymentItems = new List<PayAcctItem>(payments)
            });
        }

        [Fact]
        public void AGuestSavedAsMemberIsFoundGetsPointsAndATopUpAndPaysPartOfAnOrderByStoredValue()
        {
            using var cloud = SyncToolTests.Cloud(out string url);
            var kernel = TestDb.Program();
            StaticConfig.Settings.ServiceUrl = url;
            try
            {
                var members = kernel.Get<MemberFacade>();
                // With joinMembers set, the guest also becomes a member that the mobile search
                // below can find.
                kernel.Get<GuestFacade>().SaveGuestV2(new CreateGuestCommand { userName = "Ann Lee", phoneRegion = "61", phone = "0412000111", joinMembers = true });
                var member = members.SearchMember("0412000111", "Mobile");
                Assert.Equal("Ann Lee", member.CustomerName);
                // A scan by member code must reach the same customer as the phone search.
                Assert.Equal(member.CustomerId, members.ScanSearchMember(member.MemberCode).CustomerId);
                long customerId = long.Parse(member.CustomerId);

                Assert.True(kernel.Get<PointFacade>().AddMemberPointActivity(new MemberPointActivityReq { CustomerId = customerId, Point = 30, ActivityTime = DateTime.Now }).Result);
                // The final assert treats 4000 as 40.00: 40.00 less the 15.00 paid by DEPOSIT
                // leaves the 25.00 card balance.
                kernel.Get<MemberFundFacade>().AddMemberFundActivity(new MemberFundActivityReq
                {
                    CustomerId = customerId, MemberCode = member.MemberCode, Amount = 4000, OperateBy = "Ann", MachineID = "RalvarioPos1",
                    PaymentItems = new List<FundPaymentReq> { new FundPaymentReq { PaymentMethod = "CASH", Amount = 4000 } }
                });
                // Splits the 25.00 order into 15.00 from stored value and 10.00 in cash.
                PayOrder(kernel, "21", member.MemberCode, new PayAcctItem { PayBy = "DEPOSIT", PaidAmount = 15m }, new PayAcctItem { PayBy = "CASH", PaidAmount = 10m });

                var after = members.ScanSearchMember(member.MemberCode);
                // The order neither adds nor takes points here: only the 30 added above remain.
                Assert.Equal(30, after.PointBlance);
                Assert.Equal(25m, after.CardBlance);
            }
            finally
            {
                cloud.Dispose();
            }
        }

        [Fact]
        public void OnlyTheMembersCurrentPaymentTokenPassesTheCheck()
        {
            using var cloud = SyncToolTests.Cloud(out string url);
            var kernel = TestDb.Program();
            StaticConfig.Settings.ServiceUrl = url;
            using var http = new HttpClient();
            // Each call saves a new guest as a member and returns the customer id that a mobile
            // search finds for it.
            long Member(string phone)
            {
                kernel.Get<GuestFacade>().SaveGuestV2(new CreateGuestCommand { userName = "Guest " + phone, phoneRegion = "61", phone = phone, joinMembers = true });
                return long.Parse(kernel.Get<MemberFacade>().SearchMember(phone, "Mobile").CustomerId);
            }
            // As the member app: the cloud issues the member a payment token.
            string Token(long customerId) =>
                (string)JsonNode.Parse(http.PostAsync($"{url}/customer/m1/{customerId}/payment-token", null).Result.Content.ReadAsStringAsync().Result)["data"]["paymentToken"];
            long bo = Member("0412000222"), cy = Member("0412000333");
            // Two tokens are issued to bo in turn, so the second should replace the first; the
            // third belongs to cy.
            string former = Token(bo), current = Token(bo), others = Token(cy);

            var auth = kernel.Get<MemberAuthFacade>();
            Assert.True(auth.PaymentTokenVerify(new PaymentTokenVerifyReq { CustomerId = bo, PaymentToken = current }).Result);
            // A rejected token throws MessageException rather than returning false.
            Assert.Throws<MessageException>(() => auth.PaymentTokenVerify(new PaymentTokenVerifyReq { CustomerId = bo, PaymentToken = former }));
            Assert.Throws<MessageException>(() => auth.PaymentTokenVerify(new PaymentTokenVerifyReq { CustomerId = bo, PaymentToken = others }));
        }

        [Fact]
        public void AGiftCardIsActivatedReadAndPaidWithUpToItsBalance()
        {
            using var cloud = SyncToolTests.Cloud(out string url);
            var kernel = TestDb.Program();
            StaticConfig.Settings.ServiceUrl = url;
            try
            {
                var cards = kernel.Get<GiftCardFacade>();
                // Sells card GC1001 for 40.00 in cash, which becomes its balance.
                cards.GiftCardActivation(new PosGiftCardActivationPosReq
                {
                    CardCode = "GC1001", SaleAmount = 40m, OperatedBy = "Ann", MachineID = "RalvarioPos1",
                    PayByList = new List<PosPayByReq> { new PosPayByReq { PaymentMethod = "CASH", Amount = 40m } }
                });
                Assert.Equal(40m, cards.GiftCardInfo("GC1001").CardBalance);

                // A GIFTCARD payment names its card in Notes: 40.00 less 25.00 leaves 15.00.
                PayOrder(kernel, "22", null, new PayAcctItem { PayBy = "GIFTCARD", PaidAmount = 25m, Notes = "GC1001" });
                Assert.Equal(15m, cards.GiftCardInfo("GC1001").CardBalance);
                // A second 25.00 payment exceeds the 15.00 left, so the checkout throws.
                Assert.Throws<MessageException>(() => PayOrder(kernel, "23", null, new PayAcctItem { PayBy = "GIFTCARD", PaidAmount = 25m, Notes = "GC1001" }));
            }
            finally
            {
                cloud.Dispose();
            }
        }
    }
}
