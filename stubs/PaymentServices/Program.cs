// Plain stand-ins for the payment web services the server calls, written for this project from its
// callers; one process listens on the ports 027_RalvarioQuokkaApi/appsettings.json names:
//   9011 Linkly cloud auth (LinklyAuthUrl) and 9012 Linkly cloud POS (LinklyPosUrl): LinklyCloud.cs;
//   9003 the EFTPOS callback relay the Linkly cloud posts terminal events to (KiwiServiceUrl): CallbackRelay.cs;
//   9010 Windcave's XML endpoint (WindcaveAPIUrl): Windcave.cs;
//   9007 the RoyalPay QR gateway (RoyalPayServiceUrl): RoyalPay.cs.
// Every route answers on every port (--urls "http://127.0.0.1:PORT" listens elsewhere). What they hold
// is kept in memory. Approve or decline goes by the amount's cents (Approval.cs): cents 51 (e.g. 10.51)
// are declined, cents 52 make the Linkly terminal ask for a signature, every other amount is approved.
// A RoyalPay QR order is paid by its customer through this stand-in's own route: POST its code_url.
using PaymentServices;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null)
    builder.WebHost.UseUrls("http://127.0.0.1:9003", "http://127.0.0.1:9007", "http://127.0.0.1:9010", "http://127.0.0.1:9011", "http://127.0.0.1:9012");
var app = builder.Build();
LinklyCloud.Map(app);
CallbackRelay.Map(app);
Windcave.Map(app);
RoyalPay.Map(app);
app.Run();
