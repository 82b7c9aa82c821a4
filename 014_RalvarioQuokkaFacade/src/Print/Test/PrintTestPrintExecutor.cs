/*
 * Builds a printer test page for a printer described in the job's BusinessAttach JSON, not the
 * machine default, so any configured printer can be tried. The page lists the model, port and
 * address, then a centred QR code, the print time and a fresh GUID, and lines in three scripts.
 * Blank lines follow before a partial cut. Print reaches PrintOutPro only after a printer has been
 * read from the job.
 */
using Ninject;
using System;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;

namespace Ralvario.Quokka.Facade.Print.Test
{
    public class PrintTestPrintExecutor : IPrintExecutor
    {

        [Inject]
        public IPayOutService PayOutService { get; set; }


        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }


        public PrintBuildResult Print(PrintContext printContext)
        {
            PrinterDeviceItem printer = null;
            // A missing job leaves printer null, so the method returns below before JobId is ever
            // read.
            if (printContext.PrintJob != null)
            {
                printer = printContext.PrintJob.BusinessAttach.DeserializeJsonToObject<PrinterDeviceItem>();
            }

            if (printer == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoFoundPrimaryPrinter));
            }
            // Only the thermal flag comes from the printer under test; Chinese support and feed
            // counts come from the context's printer settings.
            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printer.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);

            if (PrintOutPro(printContext, printer, ref escCommand))
            {
                return new PrintBuildResult
                {
                    PrintJobId = printContext.PrintJob.JobId,
                    JobKind = printContext.PrintJob.JobKind

                }.AddItem(printer, escCommand);
            }

            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintJobProcessFailed));
        }

        public void AfterPrinted(PrintJob printJob)
        {

        }


        private bool PrintOutPro(PrintContext printContext, PrinterDeviceItem printer, ref EscCommand escCommand)
        {
            string s = "";
            for (int i = 1; i <= 40; i++)
            {
                s += "-";
            }

            //开始print
            escCommand.AddFeed(escCommand.FirstFeedLines);
            escCommand.SetBlackFontC();
            escCommand.OutPutToPrinter("PRINT TEST PAGE");
            escCommand.OutPutToPrinter(s);
            escCommand.SetBlackFontB();
            escCommand.OutPutToPrinter("ModelType:" + printer.ModelType);
            escCommand.OutPutToPrinter("PortType:" + printer.PortType);
            escCommand.OutPutToPrinter("Address:" + printer.PortSetting);

            string addr = QuokkaStaticConfig.Settings.WombatWebServerUrl;
            addr = "https///wombat/cardGuide?merchantId=TS0000001";

            // The QR code is centred, then alignment goes back to left so the text after it starts
            // at the margin.
            escCommand.SetAlignCenter();
            escCommand.AddQRCode(addr);
            escCommand.SetAlignLeft();
            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));
            // A new GUID is made on each print, so two test pages can be told apart.
            escCommand.OutPutToPrinter("GUID: " + Guid.NewGuid().ToString());
            escCommand.OutPutToPrinter(" ");

            escCommand.SetBlackFontA();
            // These lines test how the printer renders Chinese, Korean and Japanese text.
            escCommand.OutPutToPrinter("Chinese: 这是一个测试页面");
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter("Korean: 테스트 페이지입니다.");
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter("Japanese: これはテストページです");

            // Seven blank lines advance the page before the partial cut.
            for (int i = 1; i <= 7; i++)
            {
                escCommand.OutPutToPrinter(" ");
            }
            escCommand.AddFeedPaperCutPartial();

            return true;
        }

        private bool PrintSetAliginRight(PrintContext printContext, PrinterDeviceItem printer, ref EscCommand escCommand)
        {

            string s = "";
            for (int i = 1; i <= 40; i++)
            {
                s += "-";
            }

            //开始print
            escCommand.SetBlackFontC();
            escCommand.OutPutToPrinter("PRINT TEST PAGE");
            escCommand.OutPutToPrinter(s);
            escCommand.SetBlackFontB();
            escCommand.OutPutToPrinter("ModelType:" + printer.ModelType);
            escCommand.OutPutToPrinter("PortType:" + printer.PortType);

            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));

            for (int i = 1; i <= 7; i++)
            {
                escCommand.OutPutToPrinter(" ");
            }

            escCommand.AddFeedPaperCutPartial();

            return true;
        }


    }
}
