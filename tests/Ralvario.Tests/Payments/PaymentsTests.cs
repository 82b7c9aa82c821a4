/*
 * Tests of the payment facades and handlers, each run against a program built by TestDb.Program().
 * The card flows follow the till's order. Balance creates an unpaid order. ChannelPay opens a
 * payment record whose redirect URL carries its transactionId. TransactionComplete stores the
 * terminal's result for that id. CheckOut then books the payment on the order. Refunds, reprints,
 * reconciliation, terminal logs and pairing are each checked through their facade. The results are
 * read back through the services and repositories the program registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ninject;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Facade.Dtos.Order;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Payment.Mx51;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Service;
using Xunit;

namespace Ralvario.Tests.Payments
{
    /// <summary>
    /// The class keeps no fields. State between tests can only pass through whatever
    /// TestDb.Program() shares, which is why the cash test looks its method up by code.
    /// </summary>
    public class PaymentsTests
    {
        [Fact]
        public void ATerminalPaymentIsRecordedAndSettledByTheTerminalResult()
        {
            var kernel = TestDb.Program();
            kernel.Get<IPaymentMethodService>().Add(new PaymentMethod { Payment = "T-EFT", LinkToDevice = LinkToDeviceEnum.Linkly });
            var channel = kernel.Get<ChannelPaymentFacade>();
            var eft = kernel.Get<EftActivityFacade>();
            // Opens a 20.00 payment on order PAY1, version 1, and returns the digits after
            // transactionId= in the redirect URL. If the URL has no such part, Groups[1].Value is
            // an empty string, so the later calls would get an empty id.
            string Pay() => Regex.Match(channel.ChannelPay(new ChannelPayCommand
            {
                OrderNo = "PAY1", OrderVersion = "1", OpName = "Ann", MachineID = "RalvarioPos1", Amount = 20m, Channel = "T-EFT"
            }).RedirectUrl, "transactionId=(\\d+)").Groups[1].Value;
            // The terminal's report for one transaction, with base and transaction amounts both
            // equal to the 20.00 asked for.
            EftTransactionActiveReq Result(string id, string result) => new EftTransactionActiveReq
            {
                TransactionId = id, EFTPOSType = EFTPOSTypeEnum.Linkly, Result = result, BaseAmount = 20m, TransactionAmount = 20m, MachineID = "RalvarioPos1"
            };

            var approved = Pay();
            // The same approved result is sent twice, so the single stored row checked below shows
            // that a repeat is absorbed rather than added.
            eft.TransactionComplete(Result(approved, "APPROVED"));
            eft.TransactionComplete(Result(approved, "APPROVED"));
            var status = channel.CheckOutQuery("PAY1", "1", "T-EFT");
            Assert.Equal(PayActivityStatusEnum.Success, status.status);
            Assert.Equal(20m, status.Amount);
            // The repeated result is stored once.
            Assert.Single(kernel.Get<IEftTransactionActiveService>().ListTransactionDataByOrder("PAY1"));

            // A declined retry is reported as new, so the POS can start again.
            eft.TransactionComplete(Result(Pay(), "FAIL"));
            Assert.Equal(PayActivityStatusEnum.Init, channel.CheckOutQuery("PAY1", "1", "T-EFT").status);
            // GetEftPayStatus maps a result text per terminal type; CashInDrawer has no mapping
            // and throws NotSupportedException even for an approved text.
            Assert.Throws<NotSupportedException>(() => ChannelPayResponseConverter.GetEftPayStatus(EFTPOSTypeEnum.CashInDrawer, "APPROVED"));
        }

        /// <summary>
        /// The result code is a parameter because the terminal types here answer differently:
        /// "APPROVED" for Linkly, "00" for Tyro. The customer receipt is filled so the result
        /// carries a receipt.
        /// </summary>
        private static EftTransactionActiveReq Approved(string transactionId, EFTPOSTypeEnum type, string result, decimal amount) => new EftTransactionActiveReq
        {
            TransactionId = transactionId, EFTPOSType = type, Result = result, BaseAmount = amount, TransactionAmount = amount,
            MachineID = "RalvarioPos1", CustomerReceipt = "APPROVED"
        };

        /// <summary>An unpaid dine-in order of one line at the given amount.</summary>
        private static string Ordered(IKernel kernel, string tableNo, decimal amount) =>
            kernel.Get<BalanceFacade>().Balance(new BalanceReq { TableNo = tableNo, Persons = 1, OpName = "Ann", MachineID = "RalvarioPos1",
                SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS, OrderType = OrderTypeEnum.TableServiceDineIn, PayAfterDinner = true, Amount = amount,
                Items = new List<Ralvario.Quokka.Order.Service.Domain.Entity.BalanceItem> { new Ralvario.Quokka.Order.Service.Domain.Entity.BalanceItem { ItemCode = "C1", Qty = 1, Price = amount } } }).OrderNo;

        /// <summary>A paid dine-in order of one line, paid on the card method through the first terminal.</summary>
        private static (string OrderNo, string TransactionId) PaidByCard(IKernel kernel, string method, string tableNo, decimal amount, EFTPOSTypeEnum type, string result)
        {
            // The order version is read once and reused for both ChannelPay and CheckOut.
            var orderNo = Ordered(kernel, tableNo, amount);
            var version = kernel.Get<OrderQueryFacade>().GetOrder(orderNo).OrderVersion;
            var purchase = kernel.Get<ChannelPaymentFacade>().ChannelPay(new ChannelPayCommand
            {
                OrderNo = orderNo, OrderVersion = version, OpName = "Ann", MachineID = "RalvarioPos1", Amount = amount, Channel = method
            }).RedirectUrl;
            // Seq=1 in the redirect shows that the method's payment is routed to the machine's
            // first terminal.
            Assert.Contains("Seq=1", purchase);
            var transactionId = Regex.Match(purchase, "transactionId=(\\d+)").Groups[1].Value;
            // The approved result settles the payment record before the checkout books the card
            // payment on the order.
            kernel.Get<EftActivityFacade>().TransactionComplete(Approved(transactionId, type, result, amount));
            kernel.Get<CheckOutFacade>().CheckOut(new PayCommand
            {
                OrderNo = orderNo, TableNo = tableNo, OpName = "Ann", MachineID = "RalvarioPos1", OrderVersion = version, OpFrom = SourceKindEnum.POS,
                PaymentItems = new List<PayAcctItem> { new PayAcctItem { PayBy = method, PaidAmount = amount } }
            });
            return (orderNo, transactionId);
        }

        [Fact]
        public void ACardMethodOfTheFirstTerminalReprintsAndRefundsThroughIt()
        {
            var kernel = TestDb.Program();
            kernel.Get<IPaymentMethodService>().Add(new PaymentMethod { Payment = "T-CARD", LinkToDevice = LinkToDeviceEnum.SmallPayment });
            var (orderNo, _) = PaidByCard(kernel, "T-CARD", "31", 20m, EFTPOSTypeEnum.Linkly, "APPROVED");
            var payments = kernel.Get<PaymentManageFacade>();
            var recvAccts = kernel.Get<IRecvAcctService>();
            var paid = Assert.Single(recvAccts.ListOrderRecvAcct(orderNo));

            // A receipt reprint for the order's single payment, selected by its IDNo.
            Assert.True(payments.ManualPrintReceipt(new ManualPrintReceiptCommand { OrderNo = orderNo, Type = 1, IDNos = new List<int> { paid.IDNo }, OpName = "Ann" }));
            // A refund of more than the order took is refused with its text.
            var over = Assert.Throws<MessageException>(() => payments.OrderRefund(orderNo, new OrderRefundReq { PayBy = "T-CARD", RefundAmount = 500m, IDNo = paid.IDNo, OpName = "Ann", MachineID = "RalvarioPos1" }));
            Assert.Equal("The refund amount exceeds the order total", over.Message);
            // The refund is handed to the first terminal, which records it and reports it approved.
            var refund = payments.OrderRefund(orderNo, new OrderRefundReq { PayBy = "T-CARD", RefundAmount = 20m, IDNo = paid.IDNo, OpName = "Ann", MachineID = "RalvarioPos1" });
            // A card refund is not completed by OrderRefund itself. It returns the address of the
            // terminal's refund page for sequence 1.
            Assert.StartsWith("/eftui/refund?", refund.RedirectUrl);
            Assert.EndsWith("Seq=1", refund.RedirectUrl);
            // Stands in for that page: TryRefund gives the terminal transaction id, and an
            // approved result for it completes the refund.
            var terminal = kernel.Get<TyroHandler>().TryRefund(new EftRefundReq { OrderNo = orderNo, Amount = 20m, RefundIDNo = paid.IDNo, Seq = 1, OpName = "Ann", MachineID = "RalvarioPos1" }).Data;
            kernel.Get<EftActivityFacade>().TransactionComplete(Approved(terminal.TransactionId, EFTPOSTypeEnum.Linkly, "APPROVED", 20m));

            var back = Assert.Single(recvAccts.ListOrderRecvAcct(orderNo), x => x.PaidAmount < 0);
            // The refund is a negative receipt on the same method, and RelatedRecvID links it to
            // the payment it returns.
            Assert.Equal(("T-CARD", -20m, paid.IDNo), (back.PayBy, back.PaidAmount, back.RelatedRecvID));
        }

        [Fact]
        public void ARefundAfterARemovedPaymentTakesANewPaymentNumber()
        {
            var kernel = TestDb.Program();
            // The seeded cash method, by its code: another test renames it.
            var cash = kernel.Get<IPaymentMethodService>().GetById("001").Payment;
            var orderNo = Ordered(kernel, "33", 25m);
            // Two cash payments of 10.00 and 15.00 cover the 25.00 order, giving two receipt
            // numbers.
            kernel.Get<CheckOutFacade>().CheckOut(new PayCommand
            {
                OrderNo = orderNo, TableNo = "33", OpName = "Ann", MachineID = "RalvarioPos1", OrderVersion = kernel.Get<OrderQueryFacade>().GetOrder(orderNo).OrderVersion, OpFrom = SourceKindEnum.POS,
                PaymentItems = new List<PayAcctItem> { new PayAcctItem { PayBy = cash, PaidAmount = 10m }, new PayAcctItem { PayBy = cash, PaidAmount = 15m } }
            });
            var payments = kernel.Get<PaymentManageFacade>();
            var recvAccts = kernel.Get<IRecvAcctService>();
            // The smaller IDNo is the first payment. Removing it leaves one receipt.
            Assert.True(payments.RemoveOrderPayment(orderNo, recvAccts.ListOrderRecvAcct(orderNo).Min(x => x.IDNo)).Result);

            payments.OrderRefund(orderNo, new OrderRefundReq { PayBy = cash, RefundAmount = 5m, OpName = "Ann", MachineID = "RalvarioPos1" });
            var ids = recvAccts.ListOrderRecvAcct(orderNo).Select(x => x.IDNo).ToList();
            Assert.Equal(2, ids.Count);
            // The check is only that the two numbers differ. For example, with payments 1 and 2
            // and payment 1 removed, a refund numbered 2 fails it, while 3 passes.
            Assert.Equal(ids.Distinct(), ids);
        }

        [Fact]
        public void TyroReconciliationMatchesTheFirstTerminalsPayments()
        {
            var kernel = TestDb.Program();
            kernel.Get<IPaymentMethodService>().Add(new PaymentMethod { Payment = "T-TYRO", LinkToDevice = LinkToDeviceEnum.SmallPayment });
            var (_, transactionId) = PaidByCard(kernel, "T-TYRO", "32", 15m, EFTPOSTypeEnum.Tyro, "00");
            // One timestamp serves as both the business day and the transaction time, and the
            // report is later listed by the same day as yyyyMMdd.
            var day = DateTime.Now;
            var tyro = kernel.Get<TyroHandler>();
            // The merchant-reference carries the payment's transaction id, so the report line can
            // be matched to the payment. Its 15.00 equals the amount paid.
            tyro.ReportCallback(new TyroReportReq
            {
                Result = "success", Type = "detail", Format = "xml", MerID = 7, TerminalID = 8,
                Data = $"<reconciliation-detail terminal-business-day=\"{day:yyyy-MM-dd}\" total=\"15.00\"><transaction type=\"purchase\" card-type=\"visa\" amount=\"15.00\" " +
                    $"tyro-reference=\"T1\" merchant-reference=\"{transactionId}\" transaction-local-date-time=\"{day:yyyy-MM-dd HH:mm:ss}\"/></reconciliation-detail>"
            });

            // MerID 7 and TerminalID 8 must equal those in the callback for the report to be
            // found.
            var matched = Assert.Single(tyro.ListTyroReconcilReport(day.ToString("yyyyMMdd"), 7, 8).Data);
            Assert.Equal(nameof(ReconcilResultEnum.OK), matched.ReconcilResultDesc);
        }

        [Fact]
        public void TerminalLogsAreReadBackByKeyAndCleanedByDay()
        {
            var logs = TestDb.Program().Get<EftLogFacade>();
            // Both entries share key K1, machine and sequence, so they are read back together.
            logs.SaveLog(new EftLogReq { MachineID = "RalvarioPos1", LogKey = "K1", LogText = "[INFO] first", Seq = 1 });
            logs.SaveLog(new EftLogReq { MachineID = "RalvarioPos1", LogKey = "K1", LogText = "[INFO] second", Seq = 1 });

            // The last two arguments select the part read: (1, 1) gives only the second entry. It
            // comes back with two leading newlines and the space after the tag removed.
            Assert.Equal("\n\n[INFO]second", Encoding.UTF8.GetString(logs.GetLogBytes("K1", "RalvarioPos1", 1, 1)));
            Assert.Contains("first", Encoding.UTF8.GetString(logs.GetLogBytes("K1", "RalvarioPos1", 0, 1)));
            // (0, 2) selects past the stored entries and yields null rather than empty bytes.
            Assert.Null(logs.GetLogBytes("K1", "RalvarioPos1", 0, 2));

            // The cut-off is a day: today's logs stay until tomorrow's clean.
            logs.CleanLog(DateTime.Now);
            // A clean dated today keeps today's entries. Only tomorrow's clean removes them.
            Assert.NotNull(logs.GetLogBytes("K1", "RalvarioPos1", 0, 1));
            logs.CleanLog(DateTime.Now.AddDays(1));
            Assert.Null(logs.GetLogBytes("K1", "RalvarioPos1", 0, 1));
        }

        [Fact]
        public void ATerminalPairsOncePerSequenceAndUnpairingKeepsTheRow()
        {
            var kernel = TestDb.Program();
            var eft = kernel.Get<EftActivityFacade>();
            var pairs = kernel.Get<IEftMachinePairService>();
            // This pairing leaves Seq unset, while the next one sets it to 1.
            eft.PairCompleted(new EftPairReq { MachineID = "PAIR-1", EFTPOSType = EFTPOSTypeEnum.Linkly, SerialNumber = "S1", SecretsEncKey = "e1", SecretsHmacKey = "h1" });
            eft.PairCompleted(new EftPairReq { MachineID = "PAIR-1", Seq = 1, EFTPOSType = EFTPOSTypeEnum.Linkly, SerialNumber = "S2", SecretsEncKey = "e2", SecretsHmacKey = "h2" });

            // The lookup by sequence 0 finds the serial of the pairing made with Seq 1. The two
            // calls ended on one row, and S2 overwrote S1.
            Assert.Equal("S2", pairs.GetPairByMachineIDAndSeq("PAIR-1", 0).SerialNumber);

            eft.UnpairCompleted("PAIR-1", 1);
            var unpaired = pairs.GetPairByMachineIDAndSeq("PAIR-1", 1);
            // Unpairing clears the secrets but keeps the serial number and the row itself.
            Assert.Null(unpaired.SecretsEncKey);
            Assert.Equal("S2", unpaired.SerialNumber);
            // The second pairing replaced the first: one row for the machine and sequence.
            Assert.Equal(1, kernel.Get<Ralvario.Quokka.Payment.Service.Domain.IEftMachinePairRepository>().RemoveByMachineIdAndSeq("PAIR-1", 1));
        }
    }
}
