/*
 * Drives the online-order and table-booking handlers against a local EagleServer process that the
 * Platform class starts and points the program's EagleServiceUrl at. Platform.Send plays the
 * customer or the merchant on that server, while the handlers, services and one scheduled job play
 * the branch. Each test creates its own Platform in a using declaration, so it is disposed at the
 * end of the test.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Ninject;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Request.OnlineOrder;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Online.Service.Queries;
using Ralvario.Quokka.Order.Service.Application;
using Xunit;

namespace Ralvario.Tests.Online
{
    /// <summary>
    /// The online-order and table-booking jobs against the online platform stand-in
    /// (stubs/EagleServer), started on a free port and pointed at through EagleServiceUrl.
    /// </summary>
    public class OnlinePlatformTests
    {
        private sealed class Platform : StandIn
        {
            private readonly HttpClient http = new HttpClient();

            /// <summary>
            /// EagleServiceUrl is set from the base class's Url in the constructor, so it is in
            /// place before any handler call in the test.
            /// </summary>
            public Platform() : base("EagleServer", "/api/vs/reservations/tags")
            {
                QuokkaStaticConfig.Settings.EagleServiceUrl = Url;
            }

            /// <summary>What a customer or the merchant does on the platform; returns the reply's Data.</summary>
            public JToken Send(HttpMethod method, string path, object body)
            {
                // The anonymous body is serialized to JSON with Json.NET and sent with the given
                // method to the server's base URL plus the path.
                var request = new HttpRequestMessage(method, Url + path) { Content = new StringContent(JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json") };
                // Blocks on the async calls. A reply whose Code is not "1000" fails the assert,
                // with the server's Message as the failure text.
                var reply = JObject.Parse(http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                Assert.True((string)reply["Code"] == "1000", (string)reply["Message"]);
                return reply["Data"];
            }
        }

        [Fact]
        public void ACustomersOnlineOrderIsTakenInPreparedAndCollected()
        {
            var kernel = TestDb.Program();
            using var platform = new Platform();
            var handler = kernel.Get<OnlineOrderHandler>();
            // Posts a two-line order (2 × 4.5 and 1 × 6) for branch m1/b1 and returns the OrderSn
            // the server assigns. autoTake decides whether the receive job may take the order in.
            string Order(bool autoTake) => (string)platform.Send(HttpMethod.Post, "/customer/m1/b1/online-order", new
            {
                receiverName = "Ann", receiverPhone = "0400", mealType = 3, paid = false, autoTake,
                items = new[] { new { productCode = "OP1", productDesc = "Tea", qty = 2, price = 4.5m }, new { productCode = "OP2", productDesc = "Cake", qty = 1, price = 6m } }
            })["OrderSn"];
            // Reads the order's status description through the handler, so each check reflects the
            // order's current state.
            string Status(string sn) => (string)handler.OrderDetail(sn).Data.StatusDesc;

            var sn = Order(false);
            Assert.Contains(handler.OrderList(null, null, null, null, 1, null, null, null).Data.RecordList, x => x.OnlineOrderId == sn);
            // PlaceOrder creates the local order, which can then be found again by the online
            // order id.
            var orderNo = handler.PlaceOrder(new PlaceOrderReq { OnlineOrderId = sn, OperatedBy = "Ann" }).Data.OrderNo;
            var local = kernel.Get<IOrderService>().OrderHeadByOnlineOrderId(sn);
            Assert.Equal(orderNo, local.OrderNo);
            Assert.Equal(new[] { "OP1", "OP2" }, local.OrderItems.Select(x => x.ItemCode).OrderBy(x => x));
            Assert.Equal("Accepted", Status(sn));
            Assert.True(handler.Prepared(new PreparedOrderReq { OnlineOrderId = sn, OperatedBy = "Ann" }).isSuccess());
            Assert.True(handler.PickUp(new PickUpOrderReq { OnlineOrderId = sn, OperatedBy = "Ann" }).isSuccess());
            Assert.Equal("Completed", Status(sn));

            var refused = Order(false);
            // An order that was never placed is rejected with a reason, and its status becomes
            // Rejected.
            Assert.True(handler.RejectOrder(new CancelOrderReq { OnlineOrderId = refused, Reason = "Closed", OperatedBy = "Ann" }).isSuccess());
            Assert.Equal("Rejected", Status(refused));

            // The receive job takes in an order the customer left to be taken automatically.
            var auto = Order(true);
            // The job's DoExecute is called directly, with no Quartz firing or context.
            new Ralvario.Quokka.Handler.Scheduler.Online.OnlineOrderReceiveJob().DoExecute(CancellationToken.None);
            Assert.Equal("Accepted", Status(auto));
            Assert.NotNull(kernel.Get<IOrderService>().OrderHeadByOnlineOrderId(auto));
        }

        [Fact]
        public void ABookingIsPlacedListedConfirmedAndCancelled()
        {
            var kernel = TestDb.Program();
            using var platform = new Platform();
            var handler = kernel.Get<BookingTableHandler>();
            var bookings = kernel.Get<IBookingService>();
            // The merchant's set-up on the platform: one evening meal time every day, two tables.
            platform.Send(HttpMethod.Put, "/merchant/m1/b1/reservation-setup", new
            {
                setting = new { minPersons = 1, maxPersons = 6 },
                mealTimes = new[] { new { weekDay = 0, start = "18:00", end = "20:00", kind = 2 } },
                tables = new[] { new { code = "BK1", maxSeats = 4 }, new { code = "BK2", maxSeats = 4 } }
            });
            // Tomorrow in yyyy-MM-dd form; the set-up gives one meal time (weekDay 0, 18:00 to
            // 20:00), and Single asserts the query returns exactly that one.
            var day = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            var mealTime = handler.QueryAllReserveTime(2, day).Data.RecordList.Single();
            Assert.True(mealTime.canReservation);

            // The meal time id arrives as a string and is parsed to long for the request.
            var placed = handler.PushBooking(new TableBookingReq { numberOfPeople = 2, mealDate = day, mealTimeId = long.Parse(mealTime.id), customerName = "Bo", phone = "0411", tableCode = "BK1", operateBy = "Ann" }).Data;
            var listed = Assert.Single(handler.GetTableOrderList(new TableOrderListReq { processType = 2, tableCode = "BK1" }).Data.RecordList);
            Assert.Equal(placed.reservationId, listed.reservationId);
            // The listed booking time is the meal date plus the meal time's start, 18:00:00, and
            // state 3 is read for a placed booking.
            Assert.Equal(day + " 18:00:00", listed.bookingTimeStr);
            Assert.Equal(3, listed.state);
            Assert.Equal(DateTime.Parse(day + " 18:00"), bookings.GetBookingTableByThirdId(placed.reservationId).BookingDate);

            // A customer books the same meal time online and gets the other table; the branch confirms it.
            var online = (string)platform.Send(HttpMethod.Post, "/customer/m1/b1/booking", new { numberOfPeople = 2, mealDate = day, mealTimeId = mealTime.id, customerName = "Cy", phone = "0422" })["reservationId"];
            Assert.True(handler.Confirm(long.Parse(online)).isSuccess());
            // BK1 already holds the first booking, so the customer's booking for the same meal
            // time gets BK2.
            Assert.Equal("BK2", bookings.GetBookingTableByThirdId(online).TableNo);
            Assert.Equal(3, handler.GetTableOrderDetail(online, "").Data.state);

            Assert.True(handler.CancelOrder(new TableCancelOrderMsgReq { reservationId = placed.reservationId, operateBy = "Ann" }).isSuccess());
            // After cancelling, the local booking is gone while the platform still reports the
            // reservation, now in state 6.
            Assert.Null(bookings.GetBookingTableByThirdId(placed.reservationId));
            Assert.Equal(6, handler.GetTableOrderDetail(placed.reservationId, "").Data.state);
        }
    }
}
