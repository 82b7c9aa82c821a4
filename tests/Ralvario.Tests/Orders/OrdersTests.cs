/*
 * Tests order handling end to end through the kernel's facades: saving and editing orders with
 * Balance, paying, cancelling, moving lines to another table, listing orders, service charges,
 * sync change records and the kitchen screen. Most tests start from Order, a two-line dine-in
 * order of 25 (2 × 7.5 for O1 plus 10 for O2), changing fields before saving. KitchenOrder adds
 * the K25 item to the database once, then saves a one-line order of 6 routed to kitchen screen 1
 * and printer 1. Each test builds its own kernel with TestDb.Program; tests that add printers,
 * lock keys or rows clean them up in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Quokka.Data.Repository.dbStructrue;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Dtos.Kds;
using Ralvario.Quokka.Facade.Dtos.Order;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Tests.Facade;
using Xunit;

namespace Ralvario.Tests.Orders
{
    public class OrdersTests
    {
        /// <summary>A dine-in order on the table with two lines, as the POS sends it to Balance; new lines carry IDNo 0.</summary>
        private static BalanceReq Order(string tableNo, string orderNo = null, string version = null, int id1 = 0, int id2 = 0) => new BalanceReq
        {
            OrderNo = orderNo, OrderVersion = version, TableNo = tableNo, Persons = 2, OpName = "Ann", MachineID = "RalvarioPos1",
            SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS, OrderType = OrderTypeEnum.TableServiceDineIn,
            PayAfterDinner = true, Amount = 25m,
            Items = new List<BalanceItem>
            {
                new BalanceItem { IDNo = id1, ItemCode = "O1", Qty = 2, Price = 7.5m },
                new BalanceItem { IDNo = id2, ItemCode = "O2", Qty = 1, Price = 10m }
            }
        };

        /// <summary>
        /// An order is saved, read back through two services, then edited on its current version
        /// and again on a stale one.
        /// </summary>
        [Fact]
        public void APosOrderIsSavedAndReadBackAndAStaleVersionIsRefused()
        {
            var kernel = TestDb.Program();
            var balance = kernel.Get<BalanceFacade>();
            var saved = balance.Balance(Order("3"));
            // A new request carries no order number; Balance is expected to assign one.
            Assert.False(string.IsNullOrEmpty(saved.OrderNo));

            var read = kernel.Get<OrderQueryFacade>().GetOrder(saved.OrderNo);
            Assert.Equal("3", read.TableNo);
            Assert.Equal(25m, read.Amount);
            Assert.Equal(OrderPaymentStatusEnum.Unpaid, read.PaymentStatus);
            // Lines are sorted by item code before comparing, so the order the service returns
            // them in does not matter.
            Assert.Equal(new[] { "O1", "O2" }, kernel.Get<IOrderService>().GetOrderByOrderNo(saved.OrderNo).OrderItems.Select(x => x.ItemCode).OrderBy(x => x));

            // Adding a line on the current version is taken; a second edit on the old version is a conflict.
            var more = Order("3", saved.OrderNo, read.OrderVersion, 1, 2);
            // The new line keeps IDNo 0, which marks it as new, while the two existing lines keep
            // IDNo 1 and 2.
            more.Items.Add(new BalanceItem { ItemCode = "O3", Qty = 1, Price = 4m });
            // The total must match the lines: 25 plus 4 for O3 gives 29.
            more.Amount = 29m;
            balance.Balance(more);
            // The edit on the current version is expected to add the third line to the stored
            // order.
            Assert.Equal(3, kernel.Get<IOrderService>().GetOrderByOrderNo(saved.OrderNo).OrderItems.Count);
            // read.OrderVersion was current before the edit above; the edit is expected to change
            // the version, so reusing it is refused as a conflict.
            Assert.Throws<ConflictException>(() => balance.Balance(Order("3", saved.OrderNo, read.OrderVersion, 1, 2)));
            // A total that does not match its lines is refused.
            var wrong = Order("6");
            // The lines add up to 25, and a total of 99 is refused with a message instead of being
            // saved.
            wrong.Amount = 99m;
            Assert.Throws<MessageException>(() => balance.Balance(wrong));
        }

        [Fact]
        public void APaidOrderCannotBePaidAgainOrCancelledButAnUnpaidOneIsCancelled()
        {
            var kernel = TestDb.Program();
            var balance = kernel.Get<BalanceFacade>();
            var query = kernel.Get<OrderQueryFacade>();
            var orderNo = balance.Balance(Order("4")).OrderNo;
            var version = query.GetOrder(orderNo).OrderVersion;

            // Builds a cash payment of the full 25 for a given order version, so the same payment
            // can be tried on the old and the new version.
            PayCommand Pay(string v) => new PayCommand
            {
                OrderNo = orderNo, TableNo = "4", OpName = "Ann", MachineID = "RalvarioPos1", OrderVersion = v, OpFrom = SourceKindEnum.POS,
                PaymentItems = new List<PayAcctItem> { new PayAcctItem { PayBy = "CASH", PaidAmount = 25m } }
            };
            kernel.Get<CheckOutFacade>().CheckOut(Pay(version));
            var paid = query.GetOrder(orderNo);
            Assert.Equal(OrderPaymentStatusEnum.Paid, paid.PaymentStatus);
            // The checkout books one receipt line holding the full 25.
            Assert.Equal(25m, Assert.Single(kernel.Get<IRecvAcctService>().ListOrderRecvAcct(orderNo)).PaidAmount);
            // The current version is used here, so the refusal comes from the order being paid,
            // not from a stale version.
            Assert.Throws<MessageException>(() => kernel.Get<CheckOutFacade>().CheckOut(Pay(paid.OrderVersion)));
            // A paid order cannot be cancelled.
            Assert.Throws<MessageException>(() => balance.CancelOrder(orderNo, new CancelOrderReq { CreateBy = "Ann", Reason = "test" }));

            var open = balance.Balance(Order("5")).OrderNo;
            Assert.True(balance.CancelOrder(open, new CancelOrderReq { CreateBy = "Ann", Reason = "left" }));
            // A cancelled order no longer reads as an order; it is expected to be found under the
            // cancelled sales instead.
            Assert.Null(query.GetOrder(open));
            Assert.NotNull(kernel.Get<ICancelSalesHeadService>().GetOrderByOrderNo(open));
        }

        [Fact]
        public void ACheckoutRefusedAsBusyLeavesTheRunningCheckoutsLockHeld()
        {
            var kernel = TestDb.Program();
            var orderNo = kernel.Get<BalanceFacade>().Balance(Order("8")).OrderNo;
            var pay = new PayCommand
            {
                OrderNo = orderNo, TableNo = "8", OpName = "Bea", MachineID = "RalvarioPos1", OrderVersion = kernel.Get<OrderQueryFacade>().GetOrder(orderNo).OrderVersion,
                OpFrom = SourceKindEnum.POS, PaymentItems = new List<PayAcctItem> { new PayAcctItem { PayBy = "CASH", PaidAmount = 25m } }
            };
            // A first checkout on this till holds the lock; the next two are refused while it runs.
            Assert.True(SimpleSyncLocker.Lock(pay.LockKey));
            // The lock key is taken outside CheckOut, as by a checkout still running on the same
            // till.
            try
            {
                // Two refusals in a row show that the first refusal did not release the lock held
                // by the running checkout.
                Assert.Throws<MessageException>(() => kernel.Get<CheckOutFacade>().CheckOut(pay));
                Assert.Throws<MessageException>(() => kernel.Get<CheckOutFacade>().CheckOut(pay));
            }
            finally
            {
                // The lock is released in finally so a failed assertion does not leave the key
                // held for the checkout below.
                SimpleSyncLocker.Release(pay.LockKey);
            }
            // With the lock free, the same payment goes through and marks the order paid.
            kernel.Get<CheckOutFacade>().CheckOut(pay);
            Assert.Equal(OrderPaymentStatusEnum.Paid, kernel.Get<OrderQueryFacade>().GetOrder(orderNo).PaymentStatus);
        }

        [Fact]
        public void TheOrderPanelListsEachCourseWithItsOwnSendState()
        {
            var kernel = TestDb.Program();
            var req = Order("9");
            // The first line's course is marked as sent and the second's is not, so each course
            // must report its own state.
            req.Items[0].CourseCode = "Entree";
            req.Items[0].CourseSendFlag = true;
            req.Items[1].CourseCode = "Main";
            var orderNo = kernel.Get<BalanceFacade>().Balance(req).OrderNo;
            var courses = kernel.Get<OrderQueryFacade>().GetOrderPanel(orderNo).CourseItems;
            // The tuples are sorted by course code, so Entree comes before Main.
            Assert.Equal(new[] { ("Entree", true), ("Main", false) }, courses.Select(x => (x.CourseCode, x.SendCompleted)).OrderBy(x => x.CourseCode));
        }

        [Fact]
        public void AnOrderPaidOnlineWithPartFromTheBalanceGetsOnePaymentLineForEach()
        {
            // An online order paid 25 in all, of which 10 is taken from the balance.
            var kernel = TestDb.Program();
            var req = Order("N1");
            req.OnlineOrderId = "ON-N1";
            req.Credit = true;
            req.PaidAmount = 25m;
            req.BalanceDeduction = 10m;
            var orderNo = kernel.Get<BalanceFacade>().Balance(req).OrderNo;
            // The online line holds the rest, 25 - 10 = 15, as IDNo 1, and the balance part is a
            // DEPOSIT line of 10 as IDNo 2.
            Assert.Equal(new[] { (1, "ONLINE", 15m), (2, "DEPOSIT", 10m) },
                kernel.Get<IRecvAcctService>().ListOrderRecvAcct(orderNo).Select(x => (x.IDNo, x.PayBy, x.PaidAmount)).OrderBy(x => x.IDNo));
        }

        /// <summary>An order on the table with one line routed to kitchen screen 1 and printer 1; saving it sends the line to the screen unless it waits for approval.</summary>
        private static string KitchenOrder(IKernel kernel, string tableNo, bool? payAfterDinner = true, ItemPendingStatus pending = ItemPendingStatus.NotPending)
        {
            // The item and its category are added only when the database does not yet have K25, so
            // tests that share a database can call this more than once.
            if (kernel.Get<Ralvario.Quokka.Product.Service.Domain.Repository.IMenuItemRepository>().GetById("K25") == null)
            {
                kernel.Get<MenuCategorySetupFacade>().SaveCategory(new MenuCategoryDTO { Code = "K25", Category = "K-Mains" });
                // Kitchen screen 1 and printer port 1 route the line to the screen and the printer
                // that the tests check.
                Assert.True(kernel.Get<MenuItemSetupFacade>().Add(new MenuItemDTO { ItemCode = "K25", Description1 = "Soup", Price = 6m, Active = true, KitchenScreen1 = 1, PrinterPort = 1,
                    CategoryList = new List<CategorySimpleDTO> { new CategorySimpleDTO { Category = "K-Mains" } } }).Result);
            }
            var req = Order(tableNo);
            // null is passed on as it is, so an order can be saved with no pay-after-dinner value
            // at all.
            req.PayAfterDinner = payAfterDinner;
            req.Items = new List<BalanceItem> { new BalanceItem { ItemCode = "K25", Qty = 1, Price = 6m, PendingFlag = pending } };
            // The total is set to match the single line of 6.
            req.Amount = 6m;
            return kernel.Get<BalanceFacade>().Balance(req).OrderNo;
        }

        [Fact]
        public void PlainDiscountedAndHeldOrdersAreListedAsUnpaid()
        {
            var kernel = TestDb.Program();
            var balance = kernel.Get<BalanceFacade>();
            var plain = balance.Balance(Order("L1")).OrderNo;
            var discounted = Order("L2");
            // A 10 percent discount on the O1 line (2 × 7.5 = 15) takes off 1.5, so the total is
            // 25 - 1.5 = 23.5.
            discounted.Items[0].Discount = 10;
            discounted.Amount = 23.5m;
            var cut = balance.Balance(discounted).OrderNo;
            var held = Order("L3");
            // Holding the order for an hour makes it one of the hold orders.
            held.HoldTime = DateTime.Now.AddHours(1);
            var hold = balance.Balance(held).OrderNo;

            var query = kernel.Get<OrderQueryFacade>();
            // Lists unpaid orders started today, which covers all three orders made above.
            var list = query.SearchOrders(new OrderSearchField { PaymentStatus = (int)OrderPaymentStatusEnum.Unpaid, StartTime = DateTime.Today });
            Assert.Equal(25m, list.Single(x => x.OrderNo == plain).SaleAmount);
            // The discounted order still lists a sale amount of 25, the value before its line
            // discount.
            Assert.Equal(25m, list.Single(x => x.OrderNo == cut).SaleAmount);
            // Every listed order must be unpaid, not just the three made here.
            Assert.All(list, x => Assert.Equal((int)OrderPaymentStatusEnum.Unpaid, x.PaymentStatus));
            Assert.Equal((int)OrderPaymentStatusEnum.Unpaid, query.GetHoldOrders().Single(x => x.OrderNo == hold).PaymentStatus);
        }

        [Theory]
        [InlineData(DiscountKindEnum.ItemDiscount, 0)]
        [InlineData(DiscountKindEnum.DollarDiscount, 2)]
        [InlineData(DiscountKindEnum.MemberDiscount, 0)]
        public void MovingALineTakesItsLineDiscountOffOnce(DiscountKindEnum kind, decimal dollarDiscount)
        {
            var kernel = TestDb.Program();
            // The table name includes the discount kind, so each case of the theory has its own
            // target table.
            kernel.Get<TableSetSetupFacade>().Add(new TableSetDTO { TableNo = $"M2{kind}", Description = "M2", Seats = 2 });
            var req = Order($"M1{kind}");
            req.DiscountKind = kind;
            req.DollarDiscount = dollarDiscount;
            req.Items[0].Discount = 10;
            // The 10 percent line discount takes 1.5 off O1 (23.5), and the dollar case also takes
            // off its 2, giving 21.5.
            req.Amount = 23.5m - dollarDiscount;
            var orderNo = kernel.Get<BalanceFacade>().Balance(req).OrderNo;

            // Line IDNo 2 (O2, price 10) is moved to the other table, leaving only the discounted
            // O1 line on this order.
            Assert.True(kernel.Get<OrderMergeFacade>().MergeOrder(new MergeOrderCommand { OrderNo = orderNo, OpName = "Ann", MachineID = "RalvarioPos1", TargetTableNo = $"M2{kind}",
                Items = new List<MergeOrderItem> { new MergeOrderItem { IDNo = 2, ItemCode = "O2", Qty = 1 } } }).Result);
            // What remains is O1 at 15 less its 1.5 discount, 13.5, less the dollar discount: 13.5
            // or 11.5, so the line discount is taken off only once.
            Assert.Equal(13.5m - dollarDiscount, kernel.Get<OrderQueryFacade>().GetOrder(orderNo).Amount);
        }

        [Fact]
        public void AnEveryDayServiceChargeIsLeftOffOutsideItsHours()
        {
            var kernel = TestDb.Program();
            var later = DateTime.Now.AddHours(2);
            // The only scope runs from two hours from now for one hour, so the present time is
            // outside it.
            kernel.Get<IChargeScopeService>().SaveScope(new List<ChargeScopeDTO> { new ChargeScopeDTO { ChargeRate = 10, Model = ChargeScopeModelEnum.Universal,
                ApplyOnDineIn = true, StartTime = later, EndTime = later.AddHours(1) } });
            kernel.Get<TableSetSetupFacade>().Add(new TableSetDTO { TableNo = "S2", Description = "S2", Seats = 2 });
            var req = Order("S1");
            // The order asks for a 10 percent service charge, but no scope covers the present
            // time.
            req.ServiceChargeRate = 10;
            var orderNo = kernel.Get<BalanceFacade>().Balance(req).OrderNo;

            Assert.True(kernel.Get<OrderMergeFacade>().MergeOrder(new MergeOrderCommand { OrderNo = orderNo, OpName = "Ann", MachineID = "RalvarioPos1", TargetTableNo = "S2",
                Items = new List<MergeOrderItem> { new MergeOrderItem { IDNo = 2, ItemCode = "O2", Qty = 1 } } }).Result);
            // After the move the order's service charge is expected to be 0.
            Assert.Equal(0m, kernel.Get<OrderQueryFacade>().GetOrder(orderNo).ServiceCharge);
        }

        [Fact]
        public void OnTheCentreAServiceChargeScopeIsKeptUnderTheMerchantThatSavedIt()
        {
            var kernel = TestDb.Program();
            // The centre's own upgrade gives the tables their merchant and branch columns.
            TestDb.Use(DeployTypeEnum.Cloud);
            // Runs the upgrade so the tables get the merchant and branch columns this deploy type
            // uses.
            SqliteUpdateStructrue.updateStructrue();
            var scopes = kernel.Get<IChargeScopeService>();
            try
            {
                scopes.SaveScope(new List<ChargeScopeDTO> { new ChargeScopeDTO { ChargeRate = 7, Model = ChargeScopeModelEnum.Universal,
                    ApplyOnDineIn = true, StartTime = DateTime.Today, EndTime = DateTime.Today.AddHours(23) } });
                // The saved scope is expected to be listed back under the merchant that saved it.
                Assert.Equal(7m, Assert.Single(scopes.ListAll()).ChargeRate);
            }
            finally
            {
                // The rate of 7 picks out this test's row, which is removed in finally so it does
                // not stay in the database.
                TestDb.Exec("DELETE FROM chargescope WHERE ChargeRate = 7");
            }
        }

        [Fact]
        public void AllChangesOfAnOrderIncludeTheOnesAlreadySynced()
        {
            var changes = TestDb.Program().Get<ISyncChangeDataTableService>();
            // A change record for order SC20 starts out not yet synced.
            var change = new SyncChangeDataTable { TableName = "OrderH", TableBusNo = "SC20", OptionType = "UPDATE", CreateAt = DateTime.Now };
            changes.Add(change);
            // Marks the order's changes up to this record's BuzId as synced.
            changes.UpdateSyncChangeDateSuccessBefor("OrderH", "SC20", change.BuzId);

            // The plain list leaves out records that are already synced.
            Assert.Empty(changes.ListSyncChangeDataByBusNo("OrderH", "SC20"));
            // The full list still includes the synced record, with Status 1.
            Assert.Equal(1, Assert.Single(changes.ListAllSyncChangeDataByBusNo("OrderH", "SC20")).Status);
        }

        [Fact]
        public void ATabletOrderSentWithoutPayAfterDinnerIsApprovedToTheKitchenAndItsDoneSlipPrints()
        {
            var kernel = TestDb.Program();
            // A network printer is set up for printer 1 and removed again in finally.
            FacadeTests.SetUpNetworkPrinter(kernel);
            try
            {
                // The line is saved pending and with no pay-after-dinner value, so it waits for
                // approval before reaching the kitchen.
                var orderNo = KitchenOrder(kernel, "P1", null, ItemPendingStatus.Pending);
                // Approving the pending line lets it go to the kitchen screen.
                kernel.Get<OrderHandler>().ApprovePending(new OCApproveReq { OrderNo = orderNo, Amount = 6m,
                    OrderItems = new List<OCApproveItem> { new OCApproveItem { IDNo = 1, ItemCode = "K25", Qty = 1 } } });
                var screen = kernel.Get<KitchenScreenFacade>();
                // The screen must show the approved order with exactly one line; its IDNo is
                // needed to mark it done.
                var line = Assert.Single(screen.GetKitchenOrders(null, false, false).Single(x => x.OrderNo == orderNo).Items);

                // The KDS machine's fixed job list printer is 1, the printer set up above.
                kernel.Get<IMachineService>().Add(new Machine { MachineID = "KDS-P1", MachineType = MachineTypeEnum.KDS, FixedJobListPrinter = 1 });
                Assert.True(screen.KitchenOrderDone("KDS-P1", new List<KitchenOrderDoneReq> { new KitchenOrderDoneReq { OrderNo = orderNo,
                    Items = new List<KitchenOrderItemDoneReq> { new KitchenOrderItemDoneReq { IDNo = line.IDNo, DoneQty = 1 } } } }));
                // OrderBy on a bool puts false first, so the sorted kinds are the job list made on
                // sending, then the slip printed on done.
                Assert.Equal(new[] { PrintJobKindEnum.PrintJobList, PrintJobKindEnum.KdsDonePrintJobList },
                    kernel.Get<PrintFacade>().ListJobs(new PrintJobQuery { BusinessNo = orderNo, Take = 10 }).Select(x => x.JobKind).OrderBy(x => x == PrintJobKindEnum.KdsDonePrintJobList));
            }
            finally
            {
                // The printer is removed even when an assertion fails, so it does not stay for
                // later tests.
                kernel.Get<PrinterDeviceSetupFacade>().Delete("1");
            }
        }

        [Fact]
        public void TheKitchenScreenListsStillWorkAfterAnOrderOnItIsCancelled()
        {
            var kernel = TestDb.Program();
            var orderNo = KitchenOrder(kernel, "C1");
            var screen = kernel.Get<KitchenScreenFacade>();
            Assert.Contains(screen.GetKitchenOrders(null, false, false), x => x.OrderNo == orderNo);

            Assert.True(kernel.Get<BalanceFacade>().CancelOrder(orderNo, new CancelOrderReq { CreateBy = "Ann", Reason = "left" }));
            // The ?? covers a list call that returns null once no order is left on the screen.
            Assert.DoesNotContain(screen.GetKitchenOrders(null, false, false) ?? new List<KDSOrderDTO>(), x => x.OrderNo == orderNo);
        }

        [Fact]
        public void TheKitchenScreenShowsAnOrdersDetail()
        {
            var kernel = TestDb.Program();
            var orderNo = KitchenOrder(kernel, "D1");
            // Asks for the order's detail on kitchen screen 1, where K25 is routed.
            Assert.Equal("K25", Assert.Single(kernel.Get<KitchenScreenFacade>().GetKitchenOrdersDetail(1, orderNo).Items).ItemCode);
        }

        [Fact]
        public void AnOrderMovedToATableThatIsNotSetUpIsRefusedWithItsOwnMessage()
        {
            var kernel = TestDb.Program();
            var orderNo = kernel.Get<BalanceFacade>().Balance(Order("7")).OrderNo;
            // T99 is not a table set up in the database, so moving the line to it is refused.
            var refusal = Assert.Throws<MessageException>(() => kernel.Get<OrderMergeFacade>().MergeOrder(new MergeOrderCommand
            {
                OrderNo = orderNo, OpName = "Ann", MachineID = "RalvarioPos1", TargetTableNo = "T99",
                Items = new List<MergeOrderItem> { new MergeOrderItem { IDNo = 1, ItemCode = "O1", Qty = 1 } }
            }));
            // The refusal names the table in its own message.
            Assert.Equal("Table T99 is not valid", refusal.Message);
        }
    }
}
