using System;
using System.Text;
using System.Text.RegularExpressions;
using Ninject;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Commands;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Domain.Service;
using Xunit;

namespace Ralvario.Tests.Payments
{
    public class PaymentsTests
    {
        [Fact]
        public void ATerminalPaymentIsRecordedAndSettledByTheTerminalResult()
        {
            var kernel = TestDb.Program();
            kernel.Get<IPaymentMethodService>().Add(new PaymentMethod { Payment = "T-EFT", LinkToDevice = LinkToDeviceEnum.Linkly });
            var channel = kernel.Get<ChannelPaymentFacade>();
            var eft = kernel.Get<EftActivityFacade>();
            string Pay() => Regex.Match(channel.ChannelPay(new ChannelPayCommand
            {
                OrderNo = "PAY1", OrderVersion = "1", OpName = "Ann", MachineID = "RalvarioPos1", Amount = 20m, Channel = "T-EFT"
            }).RedirectUrl, "transactionId=(\\d+)").Groups[1].Value;
            EftTransactionActiveReq Result(string id, string result) => new EftTransactionActiveReq
            {
                TransactionId = id, EFTPOSType = EFTPOSTypeEnum.Linkly, Result = result, BaseAmount = 20m, TransactionAmount = 20m, MachineID = "RalvarioPos1"
            };

            var approved = Pay();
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
            Assert.Throws<NotSupportedException>(() => ChannelPayResponseConverter.GetEftPayStatus(EFTPOSTypeEnum.CashInDrawer, "APPROVED"));
        }

        [Fact]
        public void TerminalLogsAreReadBackByKeyAndCleanedByDay()
        {
            var logs = TestDb.Program().Get<EftLogFacade>();
            logs.SaveLog(new EftLogReq { MachineID = "RalvarioPos1", LogKey = "K1", LogText = "[INFO] first", Seq = 1 });
            logs.SaveLog(new EftLogReq { MachineID = "RalvarioPos1", LogKey = "K1", LogText = "[INFO] second", Seq = 1 });

            Assert.Equal("\n\n[INFO]second", Encoding.UTF8.GetString(logs.GetLogBytes("K1", "RalvarioPos1", 1, 1)));
            Assert.Contains("first", Encoding.UTF8.GetString(logs.GetLogBytes("K1", "RalvarioPos1", 0, 1)));
            Assert.Null(logs.GetLogBytes("K1", "RalvarioPos1", 0, 2));

            // The cut-off is a day: today's logs stay until tomorrow's clean.
            logs.CleanLog(DateTime.Now);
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
            eft.PairCompleted(new EftPairReq { MachineID = "PAIR-1", EFTPOSType = EFTPOSTypeEnum.Linkly, SerialNumber = "S1", SecretsEncKey = "e1", SecretsHmacKey = "h1" });
            eft.PairCompleted(new EftPairReq { MachineID = "PAIR-1", Seq = 1, EFTPOSType = EFTPOSTypeEnum.Linkly, SerialNumber = "S2", SecretsEncKey = "e2", SecretsHmacKey = "h2" });

            Assert.Equal("S2", pairs.GetPairByMachineIDAndSeq("PAIR-1", 0).SerialNumber);

            eft.UnpairCompleted("PAIR-1", 1);
            var unpaired = pairs.GetPairByMachineIDAndSeq("PAIR-1", 1);
            Assert.Null(unpaired.SecretsEncKey);
            Assert.Equal("S2", unpaired.SerialNumber);
            // The second pairing replaced the first: one row for the machine and sequence.
            Assert.Equal(1, kernel.Get<Ralvario.Quokka.Payment.Service.Domain.IEftMachinePairRepository>().RemoveByMachineIdAndSeq("PAIR-1", 1));
        }
    }
}
