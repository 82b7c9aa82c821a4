// A small local stand-in for the online ordering and reservations platform the local server
// reaches at AppSetting.EagleServiceUrl, written for this project from the server's calls
// (031 OnlineOrderService, BookTableService, OnlineSettingService, PriceTableConfigService,
// CloudMenuService; 028 SelfService). It keeps online orders, refund requests, table bookings and
// what the branch reports in memory and answers from them. What customers and the merchant do on
// the platform comes in through its own routes under /customer/ and /merchant/.
// Default address http://127.0.0.1:9005 (--urls to change).
using System.Text.Json.Nodes;
using EagleServer;

var builder = WebApplication.CreateBuilder(args);
// Field names go out as written (the envelope is {"Code","Message","Data"}).
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var platform = new Platform();

// ---- Customers and the merchant, on the platform ----
app.MapPost("/customer/{merchantId}/{branchId}/online-order", (string merchantId, string branchId, JsonNode body) => platform.CustomerOrder(merchantId, branchId, body));
app.MapPost("/customer/{merchantId}/{branchId}/online-order/{orderSn}/refund", (string merchantId, string branchId, string orderSn, JsonNode body) => platform.CustomerRefund(merchantId, branchId, orderSn, body));
app.MapPost("/customer/{merchantId}/{branchId}/booking", (string merchantId, string branchId, JsonNode body) => platform.CustomerBooking(merchantId, branchId, body));
app.MapPost("/customer/{merchantId}/{branchId}/booking/{reservationId}/cancel", (string merchantId, string branchId, string reservationId) => platform.CustomerCancel(merchantId, branchId, reservationId));
app.MapPut("/merchant/{merchantId}/{branchId}/reservation-setup", (string merchantId, string branchId, JsonNode body) => platform.SetUpReservations(merchantId, branchId, body));
app.MapPut("/merchant/{merchantId}/{branchId}/price-tables", (string merchantId, string branchId, JsonNode body) => platform.SetPriceTables(merchantId, branchId, body));

// ---- The branch's server: online orders ----
const string Orders = "/api/vs/client/dishes/order/{merchantId}/{branchId}";
app.MapGet(Orders + "/list", (string merchantId, string branchId, HttpRequest q) => platform.ListOrders(merchantId, branchId, q));
app.MapGet(Orders + "/order-detail", (string merchantId, string branchId, string orderSn) => platform.OrderDetail(merchantId, branchId, orderSn));
app.MapGet(Orders + "/todo-list", (string merchantId, string branchId, HttpRequest q) => platform.Todo(merchantId, branchId, q));
app.MapPost("/api/vs/client/dishes/order/approve-item", (JsonNode body) => platform.Approve(body));
app.MapPost("/api/vs/client/dishes/order/order-reject", (JsonNode body) => platform.RejectOrCancel(body, true));
app.MapPost("/api/vs/client/dishes/order/order-cancel", (JsonNode body) => platform.RejectOrCancel(body, false));
app.MapPost("/api/vs/client/dishes/order/whole-monitor", (JsonNode body) => platform.WholeMonitor(body));
app.MapPost("/api/vs/client/online/order/{orderId}/status", (string orderId, JsonNode body) => platform.ChangeStatus(orderId, body));
app.MapPost("/api/vs/client/online/order/pending-summary", (JsonNode body) => platform.PendingSummary(body));
app.MapGet("/api/vs/client/data/customer-address", (string customerId) => platform.CustomerAddresses(customerId));
app.MapGet("/api/vs/client/{merchantId}/omsOrderRefundApplys", (string merchantId, string branchId) => platform.RefundApplies(merchantId, branchId));
app.MapPut("/api/vs/client/{merchantId}/omsOrderRefundApplys", (string merchantId, JsonNode body) => platform.RefundCallBack(merchantId, body));
app.MapPost("/api/vs/dishes/order/table-used", (JsonNode body) => platform.MarkTableUsed(body));
app.MapPost("/api/vs/dishes/order/getOnlineOrderSourceTypes", (JsonNode body) => platform.SourceTypes(body));
// The window of orders whose source type the branch should fetch: the last day.
app.MapGet("/Status/getSyncSourceTypeDate", () =>
    Platform.Ok(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "_" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

// ---- The branch's server: menu and tables ----
const string Products = "/api/vs/client/dishes/product/{merchantId}/{branchId}";
const string Tables = "/api/vs/client/dishes/table/{merchantId}/{branchId}";
app.MapPost(Products + "/soldOut", (string merchantId, string branchId, JsonNode body) => platform.SoldOut(merchantId, branchId, body));
app.MapPost(Products + "/soldOutCheck", (string merchantId, string branchId, JsonNode body) => platform.SoldOutCheck(merchantId, branchId, body));
app.MapPost(Products + "/stockControl", (string merchantId, string branchId, JsonNode body) => platform.StockControl(merchantId, branchId, body));
app.MapPost(Products + "/syncStock", (string merchantId, string branchId, JsonNode body) => platform.SyncStock(merchantId, branchId, body));
app.MapPost(Tables + "/lock", (string merchantId, string branchId, JsonNode body) => platform.TableLock(merchantId, branchId, body));
app.MapPost(Tables + "/merge", (string merchantId, string branchId, JsonNode body) => platform.MergeTables(merchantId, branchId, body, true));
app.MapPost(Tables + "/split", (string merchantId, string branchId, JsonNode body) => platform.MergeTables(merchantId, branchId, body, false));
app.MapGet("/api/vs/priceTable/branch-priceTableConfigs/{merchantId}/{branchId}", (string merchantId, string branchId) => platform.PriceTables(merchantId, branchId));
app.MapGet("/api/vs/cloud-menu/{merchantId}/notify", (string merchantId, string branchId, string version) => platform.MenuNotify(merchantId, branchId, version));
app.MapPost("/api/vs/client/dishes/self/monitor", (JsonNode body) => platform.SelfMonitor(body));

// ---- The branch's server: table bookings ----
const string Reservations = "/api/vs/reservations";
app.MapGet(Reservations + "/setting-info", (string merchantId, string branchId) => platform.Setting(merchantId, branchId));
app.MapGet(Reservations + "/deposit-setting", (string merchantId, string branchId, string type) => platform.Deposits(merchantId, branchId, type));
app.MapGet(Reservations + "/tags", (string merchantId, string branchId) => platform.Tags(merchantId, branchId));
app.MapGet(Reservations + "/meal-time/detail", (string merchantId, string branchId, string mealTimeId) => platform.MealTime(merchantId, branchId, mealTimeId));
app.MapGet(Reservations + "/client/{m}/reserve-time", (HttpRequest q) => platform.ReserveTimes(q, false));
app.MapGet(Reservations + "/{m}/reserve-time", (HttpRequest q) => platform.ReserveTimes(q, true));
app.MapGet(Reservations + "/refund-deposit", (string merchantId, string branchId, string reservationId) => platform.RefundDeposit(merchantId, branchId, reservationId));
app.MapGet(Reservations + "/client/table-picture", (string merchantId, string branchId, string areaCode) => platform.TablePictures(merchantId, branchId, areaCode));
app.MapGet(Reservations + "/client/table-reserves", (HttpRequest q) => platform.TableReserves(q, false));
app.MapGet(Reservations + "/client/table-ai-reserves", (HttpRequest q) => platform.TableReserves(q, true));
app.MapPost(Reservations + "/place", (JsonNode body) => platform.BranchBooking(body));
app.MapGet(Reservations + "/client/order/list", (HttpRequest q) => platform.ListBookings(q));
app.MapGet(Reservations + "/client/order/detail", (HttpRequest q) => platform.BookingDetail(q));
app.MapPost(Reservations + "/client/order/status", (JsonNode body) => platform.BookingStatus(body));
app.MapPost(Reservations + "/client/order/monitor", (JsonNode body) => platform.BookingChange(body));
app.MapGet(Reservations + "/client/order/auto-received-list", (string merchantId, string branchId) => platform.AutoReceiveList(merchantId, branchId));
app.MapGet(Reservations + "/client/order/h5-cancel-list", (string merchantId, string branchId) => platform.CustomerCancels(merchantId, branchId));

app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:9005");
