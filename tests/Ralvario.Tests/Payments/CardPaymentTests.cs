using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ninject;
using PCEFTPOSTerminal;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Payment.EftSignalr;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Handler.Scheduler;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Dtos;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Xunit;

namespace Ralvario.Tests.Payments
{
    /// <summary>
    /// Card and QR payments through the program's kernel, behind the licence check (the hub's handler
    /// and the facades), against the payment stand-ins: stubs/PaymentServices as a process on a free
    /// port with the settings pointed at it, and the TCP/IP terminal of stubs/PCEFTPOSTerminal in-process.
    /// Each test has its own till machine, so its terminal pairing is its own.
    /// </summary>
    public class CardPaymentTests : IClassFixture<PaymentStandIn>
    {
        private readonly string url;

        public CardPaymentTests(PaymentStandIn standIn)
        {
            url = standIn.Url;
        }

        /// <summary>
        /// The program with the till machine, a payment method for the terminal and the terminal type
        /// linked in the profile, and the outside addresses at the stand-in.
        /// </summary>
        private IKernel Program(string machineId, string channel, LinkToDeviceEnum device, EFTPOSTypeEnum eftType)
        {
            var kernel = TestDb.Program();
            var settings = QuokkaStaticConfig.Settings;
            settings.LinklyAuthUrl = settings.LinklyPosUrl = settings.KiwiServiceUrl = settings.WindcaveAPIUrl = settings.RoyalPayServiceUrl = url;
            kernel.Get<IMachineService>().Add(new Machine { MachineID = machineId, MachineType = MachineTypeEnum.POS });
            kernel.Get<IPaymentMethodService>().Add(new PaymentMethod { Payment = channel, LinkToDevice = device });
            var profiles = kernel.Get<IProfileService>();
            var profile = profiles.ListAll().First();
            profile.LinkEFTPOSType = eftType;
            profiles.UpdateById(profile, profile.BuzId.ToString());
            return kernel;
        }

        /// <summary>
        /// A command from the till's terminal page, as the hub hands it on.
        /// </summary>
        private static void Till(IKernel kernel, string machineId, string command, object message) =>
            kernel.Get<SignalEftHandler>().HandleSingalRMessage(new EftCommandRequest
            {
                connectionId = "till", merchantId = "m1", branchId = "b1", machineId = machineId, Seq = 1,
                commandCode = command, message = JsonConvert.SerializeObject(message)
            }).Wait();

        /// <summary>
        /// A new table order of 25.00; returns its number and version.
        /// </summary>
        private static (string OrderNo, string Version) Order(IKernel kernel, string machineId)
        {
            var orderNo = kernel.Get<BalanceFacade>().Balance(new BalanceReq
            {
                TableNo = "9", Persons = 2, OpName = "Ann", MachineID = machineId, SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS,
                OrderType = OrderTypeEnum.TableServiceDineIn, PayAfterDinner = true, Amount = 25m,
                Items = new List<BalanceItem> { new BalanceItem { ItemCode = "P1", Qty = 1, Price = 25m } }
            }).OrderNo;
            return (orderNo, kernel.Get<OrderQueryFacade>().GetOrder(orderNo).OrderVersion);
        }

        /// <summary>
        /// A terminal purchase as the till makes it: the payment record, then the terminal page's
        /// PURCHASE with the references the record gave; with the address of a server (Pages), the
        /// page it renders for the record and the command its script sends to the hub, handed on as
        /// the hub does. Returns the record's id.
        /// </summary>
        private static long Purchase(IKernel kernel, string machineId, string orderNo, string version, string channel, decimal amount, string pages = null)
        {
            var redirect = kernel.Get<ChannelPaymentFacade>().ChannelPay(new ChannelPayCommand
            {
                OrderNo = orderNo, OrderVersion = version, OpName = "Ann", MachineID = machineId, Amount = amount, Channel = channel
            }).RedirectUrl;
            var query = System.Web.HttpUtility.ParseQueryString(new Uri(new Uri("http://till"), redirect).Query);
            if (pages == null)
            {
                Till(kernel, machineId, "PURCHASE", new EftPurchaseRequest
                {
                    PosRefId = query["transactionId"], PosRefOrderNo = query["linklyTxnRef"], AmountCent = int.Parse(query["amountCent"]), IsNewRequest = true
                });
                return long.Parse(query["transactionId"]);
            }
            string page;
            using (var http = new HttpClient()) page = http.GetStringAsync(pages + redirect).Result;
            // The page's scripts, with what a browser gives them; fetch keeps what is posted to the hub.
            var browser = new Jint.Engine();
            browser.Execute(@"var posted = [], document = { getElementById: function () { return {}; } };
                function WebSocket() {} function setTimeout() {}
                function fetch(url, init) {
                    if (init && init.body) posted.push(init.body);
                    return Promise.resolve({ status: 204, json: function () { return Promise.resolve({ connectionId: 'page' }); } });
                }");
            foreach (Match script in Regex.Matches(page, "<script>(.*?)</script>", RegexOptions.Singleline)) browser.Execute(script.Groups[1].Value);
            var call = JObject.Parse(browser.Evaluate("posted.filter(function (m) { return m.indexOf('SendMessage') >= 0; })[0]").ToString().TrimEnd('\u001e'))["arguments"];
            kernel.Get<SignalEftHandler>().HandleSingalRMessage(new EftCommandRequest
            {
                connectionId = "page", merchantId = (string)call[0], branchId = (string)call[1], machineId = (string)call[2], commandCode = (string)call[3], message = (string)call[4], Seq = (int)call[5]
            }).Wait();
            return long.Parse(query["transactionId"]);
        }

        /// <summary>
        /// The built server with a database of its own whose profile links the terminal type; it
        /// renders the till's terminal pages.
        /// </summary>
        private static BuiltServer Pages(EFTPOSTypeEnum eftType)
        {
            var server = new BuiltServer("m1", "b1");
            using (var db = new SQLiteConnection($"Data Source={Path.Combine(server.Dir, "quokka.db")}")) db.Execute("UPDATE profile SET LinkEFTPOSType=@Type", new { Type = (int)eftType });
            using (var http = new HttpClient()) http.GetStringAsync(server.Url + "/Assistant/CleanCache").Wait();
            return server;
        }

        /// <summary>
        /// The order paid at the till with the card payment the record holds.
        /// </summary>
        private static void CheckOut(IKernel kernel, string machineId, string orderNo, string channel, long buzId) =>
            kernel.Get<CheckOutFacade>().CheckOut(new PayCommand
            {
                OrderNo = orderNo, TableNo = "9", OpName = "Ann", MachineID = machineId, OpFrom = SourceKindEnum.POS,
                OrderVersion = kernel.Get<OrderQueryFacade>().GetOrder(orderNo).OrderVersion,
                PaymentItems = new List<PayAcctItem> { new PayAcctItem { PayBy = channel, PaidAmount = 25m, Notes = buzId.ToString() } }
            });

        /// <summary>
        /// The payment record once the terminal's result is stored (Success or Fail), or as it stands after ten seconds.
        /// </summary>
        private static ChannelPaymentActivity Settled(IKernel kernel, Func<ChannelPaymentActivity> record)
        {
            var activity = record();
            for (int i = 0; i < 100 && activity.Status != PayActivityStatusEnum.Success && activity.Status != PayActivityStatusEnum.Fail; i++)
            {
                Thread.Sleep(100);
                activity = record();
            }
            return activity;
        }

        private static ChannelPaymentActivity Record(IKernel kernel, long buzId) => kernel.Get<IChannelPaymentRecordRepository>().GetById(buzId);

        private static ChannelPaymentActivity RefundRecord(IKernel kernel, string orderNo) =>
            kernel.Get<IChannelPaymentRecordRepository>().ListOrderPaymentActivity(orderNo).Single(x => x.Amount < 0);

        [Fact]
        public void ALinklyCloudTerminalIsPairedTakesAPaymentAnswersItsLastTransactionAndTakesARefund()
        {
            var kernel = Program("LC-POS", "LC-EFT", LinkToDeviceEnum.Linkly, EFTPOSTypeEnum.Linkly);
            var eft = kernel.Get<EftHandler>();
            Till(kernel, "LC-POS", "PAIR", new EftPairReq { MachineID = "LC-POS", Seq = 1, Username = "shop", Password = "pw", PairCode = "4821" });
            Assert.Equal(PairingStatus.PairedConnected, eft.GetTempLinklyPairedStatus("LC-POS", 1).Data.PairingStatus);

            var (orderNo, version) = Order(kernel, "LC-POS");
            long buzId = Purchase(kernel, "LC-POS", orderNo, version, "LC-EFT", 25m);
            var paid = Settled(kernel, () => Record(kernel, buzId));
            Assert.Equal(PayActivityStatusEnum.Success, paid.Status);
            Assert.Equal(25m, paid.RealAmount);
            // The terminal's last display reaches the till through the callback relay.
            Assert.Equal("APPROVED-00", eft.GetLastDisplay(paid.SessionId).Data.DisplayTextMsg);
            // With the result lost (as by a restart during the payment), the terminal page opened
            // again with the session asks for the last transaction, which stores it.
            paid.Status = PayActivityStatusEnum.Init;
            kernel.Get<IChannelPaymentRecordRepository>().UpdateById(paid, paid.BuzId.ToString());
            eft.getLinklyLastTranscation(paid.SessionId, "LC-POS", 1);
            Assert.Equal(PayActivityStatusEnum.Success, Record(kernel, buzId).Status);

            CheckOut(kernel, "LC-POS", orderNo, "LC-EFT", buzId);
            Till(kernel, "LC-POS", "REFUND", new EftRefundReq { OrderNo = orderNo, MachineID = "LC-POS", OpName = "Ann", Amount = 5m, Seq = 1 });
            Assert.Equal(PayActivityStatusEnum.Success, Settled(kernel, () => RefundRecord(kernel, orderNo)).Status);
            Assert.Contains(kernel.Get<IRecvAcctService>().ListOrderRecvAcct(orderNo), x => x.PaidAmount == -5m);
        }

        [Fact]
        public void AWindcavePaymentIsStoredPaidOrFailedAndAnUnreachableWindcaveStopsNothing()
        {
            var kernel = Program("WC-POS", "WC-EFT", LinkToDeviceEnum.Linkly, EFTPOSTypeEnum.Windcave);
            Till(kernel, "WC-POS", "SAVE", new EftPairReq { MachineID = "WC-POS", Seq = 1, StationId = "ST1", Username = "shop", Password = "key" });
            var paired = kernel.Get<EftHandler>().GetWindcavePairedStatus("WC-POS", 1).Data;
            Assert.Equal(PairingStatus.PairedConnected, paired.PairingStatus);
            Assert.Equal("Windcave[Bind station:ST1]", paired.Message);

            var (orderNo, version) = Order(kernel, "WC-POS");
            Assert.Equal(PayActivityStatusEnum.Success, Record(kernel, Purchase(kernel, "WC-POS", orderNo, version, "WC-EFT", 20m)).Status);
            // The stand-in declines cents 51.
            Assert.Equal(PayActivityStatusEnum.Fail, Record(kernel, Purchase(kernel, "WC-POS", orderNo, version, "WC-EFT", 10.51m)).Status);

            // Nothing listening: the purchase is not paid, and the process goes on.
            QuokkaStaticConfig.Settings.WindcaveAPIUrl = "http://127.0.0.1:" + PaymentStandIn.FreePort();
            Assert.Equal(PayActivityStatusEnum.Init, Record(kernel, Purchase(kernel, "WC-POS", orderNo, version, "WC-EFT", 5m)).Status);
        }

        [Fact]
        public void AQrPaymentOfAWalletIsCreatedPaidRepairedAndRefundedThroughRoyalPay()
        {
            // The method linked to a RoyalPay wallet, as the admin set-up offers it.
            var kernel = Program("QR-POS", "QR-PAY", LinkToDeviceEnum.WechatPay, EFTPOSTypeEnum.None);
            kernel.Get<SysParameterSetupFacade>().UpdateParams(new SysParameterTypeDTO
            {
                ParamType = SysParamTypeEnum.RoyalPay,
                Parameters = new List<SysParameterDTO>
                {
                    new SysParameterDTO { ParamCode = "RoyalPayPartnerCode", ParamValue = "PARTNER1" },
                    new SysParameterDTO { ParamCode = "RoyalPayCredentialCode", ParamValue = "credential" }
                }
            });
            var payments = kernel.Get<ChannelPaymentFacade>();
            var (orderNo, version) = Order(kernel, "QR-POS");
            var code = payments.ChannelPay(new ChannelPayCommand { OrderNo = orderNo, OrderVersion = version, OpName = "Ann", MachineID = "QR-POS", Amount = 25m, Channel = "QR-PAY" }).CodeUrl;
            Assert.Equal(PayActivityStatusEnum.Paying, payments.CheckOutQuery(orderNo, version, "QR-PAY").status);

            // The customer scans the code and pays; the till asks no more, and two minutes on the
            // repair job finds the payment at the gateway.
            using (var http = new HttpClient()) http.PostAsync(code, null).Result.EnsureSuccessStatusCode();
            var records = kernel.Get<IChannelPaymentRecordRepository>();
            var payment = records.ListOrderPaymentActivity(orderNo).Single();
            payment.PaymentTime = payment.PaymentTime.AddMinutes(-3);
            records.UpdateById(payment, payment.BuzId.ToString());
            kernel.Get<RoyalPayRepairJob>().Execute(Jobs.JobsTests.Firing.With()).Wait();
            Assert.Equal(PayActivityStatusEnum.Success, Record(kernel, payment.BuzId).Status);
            Assert.Equal(25m, Record(kernel, payment.BuzId).RealAmount);

            CheckOut(kernel, "QR-POS", orderNo, "QR-PAY", payment.BuzId);
            var receipt = kernel.Get<IRecvAcctService>().ListOrderRecvAcct(orderNo).Single();
            // The till's refund of the receipt goes to the gateway.
            var refunded = kernel.Get<PaymentManageFacade>().OrderRefund(orderNo, new OrderRefundReq { PayBy = "QR-PAY", RefundAmount = 5m, IDNo = receipt.IDNo, OpName = "Ann", MachineID = "QR-POS" });
            Assert.Equal((true, true), (refunded.RefundResult, refunded.AsyncRefund));
            // The gateway's answer comes by the refund's status query, which books it on the order.
            payments.RoyalRefundQuery(RefundRecord(kernel, orderNo));
            Assert.Equal(PayActivityStatusEnum.Success, RefundRecord(kernel, orderNo).Status);
            Assert.Contains(kernel.Get<IRecvAcctService>().ListOrderRecvAcct(orderNo), x => x.PaidAmount == -5m);
        }

        [Fact]
        public void ALinklyTcpIpPaymentFromItsPageGoesToTheTerminalIsStoredPaidReprintedAndRefundedAndFailsWithNoTerminal()
        {
            var kernel = Program("LT-POS", "LT-EFT", LinkToDeviceEnum.Linkly, EFTPOSTypeEnum.LinklyTCPIP);
            var prompts = new ConcurrentQueue<string>();
            var terminal = new Terminal(0, (prompt, _) => { prompts.Enqueue(prompt); return 'y'; }, TextWriter.Null);
            terminal.Start();
            var (orderNo, version) = Order(kernel, "LT-POS");
            using var pages = Pages(EFTPOSTypeEnum.LinklyTCPIP);
            try
            {
                Assert.True(kernel.Get<EftActivityFacade>().TryEFTConnectAsync(new EftConnectReq
                {
                    MachineID = "LT-POS", EFTClientAddress = "127.0.0.1", Port = terminal.Port, Seq = 1, EFTPOSType = EFTPOSTypeEnum.LinklyTCPIP
                }));
                long buzId = Purchase(kernel, "LT-POS", orderNo, version, "LT-EFT", 25m, pages.Url);
                Assert.Equal(PayActivityStatusEnum.Success, Settled(kernel, () => Record(kernel, buzId)).Status);
                Assert.StartsWith("PURCHASE AUD 25.00", Assert.Single(prompts));
                // The second terminal is linked to no type, which has no pages: its page is the site's error page.
                using (var http = new HttpClient())
                {
                    var error = http.GetAsync(pages.Url + "/eftui/index?machineId=LT-POS&Seq=2").Result;
                    Assert.Equal((HttpStatusCode.OK, "/Home/Error"), (error.StatusCode, error.RequestMessage.RequestUri.AbsolutePath));
                }
                // The till asks for the terminal's last receipt again: the copy is not stored
                // beside the purchase's, and the till is told.
                var told = new ConcurrentQueue<string>();
                SignalREftPosActivityFacade.PayNotifyResponse = (connection, type, message) => told.Enqueue(type + " " + message);
                Till(kernel, "LT-POS", "REPRINT", new EftReprintReceiptRequest { MachineID = "LT-POS", Seq = 1 });
                SignalREftPosActivityFacade.PayNotifyResponse = null;
                Assert.Contains(told, m => m.StartsWith(EftMSGConst.MSG_REPRINT_FINISHED) && m.Contains("Reprinted"));
                Assert.Single(kernel.Get<IEftMerReceiptService>().ListEftMerReceiptByTransIds(new[] { Record(kernel, buzId).GetLinklyTxnRef() }));
                // The order paid by the card is refunded in part through the terminal.
                CheckOut(kernel, "LT-POS", orderNo, "LT-EFT", buzId);
                Till(kernel, "LT-POS", "REFUND", new EftRefundReq { OrderNo = orderNo, MachineID = "LT-POS", OpName = "Ann", Amount = 5m, Seq = 1 });
                Assert.Equal(PayActivityStatusEnum.Success, Settled(kernel, () => RefundRecord(kernel, orderNo)).Status);
                Assert.Contains(kernel.Get<IRecvAcctService>().ListOrderRecvAcct(orderNo), x => x.PaidAmount == -5m);
            }
            finally
            {
                SignalREftPosActivityFacade.PayNotifyResponse = null;
                terminal.Stop();
            }

            // With the terminal gone the till is told and nothing is stored.
            var messages = new BlockingCollection<string>();
            SignalREftPosActivityFacade.PayNotifyResponse = (connection, type, message) => messages.Add(message);
            try
            {
                var (other, otherVersion) = Order(kernel, "LT-POS");
                long unpaid = Purchase(kernel, "LT-POS", other, otherVersion, "LT-EFT", 25m);
                Assert.True(messages.TryTake(out _, TimeSpan.FromSeconds(10)));
                Assert.Equal(PayActivityStatusEnum.Init, Record(kernel, unpaid).Status);
            }
            finally
            {
                SignalREftPosActivityFacade.PayNotifyResponse = null;
            }
            var refused = Assert.Throws<MessageException>(() => kernel.Get<EftHandler>().TryRefund(new EftRefundReq { OrderNo = "NO-SUCH-ORDER", MachineID = "LT-POS", Amount = 5m }));
            Assert.Equal("Order does not exist", refused.Message);
        }

        [Fact]
        public void ALinklyTcpIpPurchaseIsCancelledFromTheTill()
        {
            var kernel = Program("LX-POS", "LX-EFT", LinkToDeviceEnum.Linkly, EFTPOSTypeEnum.LinklyTCPIP);
            // No card is presented: the operator waits until the terminal cancels (at most ten seconds, then approves).
            var shown = new SemaphoreSlim(0);
            var terminal = new Terminal(0, (prompt, cancelled) => { shown.Release(); cancelled.WaitHandle.WaitOne(TimeSpan.FromSeconds(10)); return 'y'; }, TextWriter.Null);
            terminal.Start();
            var told = new BlockingCollection<(string Type, string Message)>();
            SignalREftPosActivityFacade.PayNotifyResponse = (connection, type, message) => told.Add((type, message));
            try
            {
                Assert.True(kernel.Get<EftActivityFacade>().TryEFTConnectAsync(new EftConnectReq
                {
                    MachineID = "LX-POS", EFTClientAddress = "127.0.0.1", Port = terminal.Port, Seq = 1, EFTPOSType = EFTPOSTypeEnum.LinklyTCPIP
                }));
                var (orderNo, version) = Order(kernel, "LX-POS");
                long buzId = Purchase(kernel, "LX-POS", orderNo, version, "LX-EFT", 25m);
                Assert.True(shown.Wait(TimeSpan.FromSeconds(10)));
                Till(kernel, "LX-POS", "CANCEL_TRANSACTION", new { });
                // The terminal ends the transaction: the till is told, and the payment stays open.
                var result = told.GetConsumingEnumerable(new CancellationTokenSource(TimeSpan.FromSeconds(15)).Token).First(m => m.Type != EftMSGConst.MSG_COMMON_INFO);
                Assert.Equal(EftMSGConst.MSG_ERROR_RESULT, result.Type);
                Assert.Contains("CANCELLED", result.Message);
                Assert.Equal(PayActivityStatusEnum.Init, Record(kernel, buzId).Status);
            }
            finally
            {
                SignalREftPosActivityFacade.PayNotifyResponse = null;
                terminal.Stop();
            }
        }
    }
}
