/*
 * Renders a cash-in or cash-out slip for a cash float record as ESC printer commands. Print loads
 * the record by the print job's business number and finds the default printer for the record's
 * machine. It then builds an EscCommand from the printer device settings and passes it by
 * reference to PrintOutPro, which appends the whole slip. The filled command is returned as the
 * single item of a PrintBuildResult. Validate always succeeds and AfterPrinted does nothing, so no
 * record state changes after printing.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Print.Common;

namespace Ralvario.Quokka.Facade.Print.CashOut
{
    /// <summary>
    /// Print executor whose only dependency is the property-injected CashFloatService. That
    /// property must be set before Print is called.
    /// </summary>
    public class CashFloatPrintExecutor: IPrintExecutor
    {
        /// <summary>
        /// CashFloatService
        /// </summary>
        [Inject]
        public ICashFloatService CashFloatService { get; set; }

        #region 业务执行

        /// <summary>
        /// 打印条目验证
        /// </summary>
        /// <param name="printContext"></param>
        /// <returns></returns>
        public PrintBuildResult Validate(PrintContext printContext)
        {         
            return PrintBuildResult.SuccessResult();            
        }

        /// <summary>
        /// 打印后执行
        /// </summary>
        /// <param name="printJob"></param>
        public void AfterPrinted(PrintJob printJob)
        {
            
        }

        /// <summary>
        /// 文本打印
        /// </summary>
        /// <param name="printContext"></param>
        /// <returns></returns>
        public PrintBuildResult Print(PrintContext printContext)
        {
            var businessId = printContext.PrintJob.BusinessNo;
            var cashFloat = CashFloatService.GetById(businessId);
            if (cashFloat == null)
            {
                // A missing record raises a MessageException instead of returning a no-print
                // result, so the caller receives an exception in this case.
                throw new MessageException(QuokkaMessageType.ValidatePayBillNeedStaffPassword);
            }
            // The record's MachineID selects the default printer. When none is configured, a
            // no-print result carrying the NotConfigPrinter message is returned and nothing is
            // rendered.
            var defaultPrinter = printContext.GetDefaultPrinter(cashFloat.MachineID);
            if (defaultPrinter == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NotConfigPrinter));
            }
            
            // The command takes Chinese support and the feed-line counts from the printer device,
            // and thermal mode from the chosen printer. PrintOutPro then writes into this
            // instance.
            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, defaultPrinter.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            PrintOutPro(printContext, ref escCommand, cashFloat);

            return new PrintBuildResult()
            {
                PrintJobId = printContext.PrintJob.JobId,
                JobKind = printContext.PrintJob.JobKind
            }.AddItem(
                defaultPrinter, escCommand, 1);
        }

        /// <summary>
        /// 打印(CLA/k30)
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="escCommand"></param>
        /// <param name="cashFloat"></param>
        private void PrintOutPro(PrintContext printContext, ref EscCommand escCommand, CashFloat cashFloat)
        {
            string bufferWork;

            int lineLength = 40;    //行长度
            string lineOfASCII = "";
            for (int i = 1; i <= lineLength; i++)
            {
                lineOfASCII += "-";
            }

            escCommand.SetBlackFontA();
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);

            escCommand.OutPutToPrinter(lineOfASCII);

            escCommand.SetBlackFontB();

            string paymentTitle;
            // A record counts as cash in when its OpType is FloatIn or its CashIn is positive;
            // otherwise it prints as cash out. The same test chooses which amount the Total line
            // shows below.
            if (cashFloat.OpType == EnumDepartType.FloatIn || cashFloat.CashIn > 0)
            { 
                paymentTitle = "Cash In";
            }
            else
            {
                paymentTitle = "Cash Out";
            }
            // (40 - 16) / 4 = 6 gives the format "{0,6}{1}", so the empty first argument becomes
            // six spaces in front of the title.
            string formatOfTitle = "{0," + ((lineLength - 16) / 4).ToString() + "}{1}";
            bufferWork = FormatHelper.PaddingStringFormat(formatOfTitle, "", paymentTitle);
            escCommand.OutPutToPrinter(bufferWork);
            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(lineOfASCII);
            escCommand.SetBlackFontC();
            bufferWork = "Total: {0}";
            // The chosen amount is formatted with "f2", so 25.5 prints as 25.50 and 3 prints as
            // 3.00.
            bufferWork = FormatHelper.PaddingStringFormat(bufferWork, cashFloat.OpType == EnumDepartType.FloatIn || cashFloat.CashIn > 0? cashFloat.CashIn.ToString("f2") : cashFloat.CashOut.ToString("f2"));
            escCommand.OutPutToPrinter(bufferWork);

            escCommand.SetBlackFontA();
            bufferWork = "Operator: " + cashFloat.OpName;
            escCommand.OutPutToPrinter(bufferWork);

            // The Reason line is printed only when Description is non-empty.
            if (!string.IsNullOrEmpty(cashFloat.Description))
            {
                escCommand.OutPutToPrinter("Reason: " + cashFloat.Description);
            }
            
            bufferWork = "Date: " + cashFloat.OpDate.ToString("dd/MM/yyyy HH:mm:ss");
            escCommand.OutPutToPrinter(bufferWork);

            escCommand.OutPutToPrinter(lineOfASCII);

            // The Print line shows the current local time, which is separate from the operation
            // date printed above. Three blank lines follow before the partial cut command.
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));
            for (int i = 1; i <= 3; i++)
            {
                escCommand.OutPutToPrinter(" ");
            }
            //切纸
            escCommand.AddFeedPaperCutPartial();

        }

#endregion

    }   


}
