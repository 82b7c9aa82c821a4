/*
 * Builds a deposit receipt print job for a member's deposit records. Print looks up the default
 * printer for the job's machine, loads the deposits through the injected DepositService, and fills
 * one ESC command buffer through PrintOutPro, which lays out 40-column text lines. That buffer
 * becomes the single item of the returned PrintBuildResult. Validate and AfterPrinted do no work,
 * so the guards in Print decide whether anything prints.
 */
using Ninject;
using System.Linq;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.CrmDeposit
{
    /// <summary>
    /// print crm deposit 
    /// </summary>
    public class PrintCrmDepositExecutor: IPrintExecutor
    {
        /// <summary>
        /// Set by Ninject property injection; it must be assigned before Print runs, since Print
        /// calls it without a null check.
        /// </summary>
        [Inject]
        public IDepositService DepositService { set; get; }

        public PrintBuildResult Print(PrintContext printContext)
        {
            // The printer is chosen by the job's MachineID; when none is found, the job returns a
            // no-print result carrying the PrintOutDeviceNotExist message.
            var printerDevice = printContext.GetDefaultPrinter(printContext.PrintJob.MachineID);

            if (printerDevice == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintOutDeviceNotExist)); // No printer is assigned to a current POS 
            }

            //Find Deposit by memberId & Ref 
             var deposits = DepositService.ListMemberDeposits(printContext.PrintJob.BusinessNo, printContext.PrintJob.BusinessAttach);
             // This check keeps the First() calls in PrintOutPro valid; an empty sequence there
             // would throw InvalidOperationException.
             if (deposits == null || deposits.Count() == 0)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.RecordNotExist));
            }	                

            DepositPrintOutData orderPrintOutData = new DepositPrintOutData()
            {                
                Deposits = deposits
            };
            var preLandCmd = new EscCommand(printContext.PrinterDevice.SupportChinese, printerDevice.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);

            // Appends the whole receipt body to preLandCmd before the buffer is attached to the
            // result.
            PrintOutPro(printContext, ref preLandCmd, orderPrintOutData);           

            var printBuilder = new PrintBuildResult { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                                .AddItem(printerDevice, preLandCmd, 1);

            return printBuilder;
        }

        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        /// <summary>
        /// do nothing
        /// </summary>
        /// <param name="printJob"></param>
        public void AfterPrinted(PrintJob printJob)
        {
            
        }

        private void PrintOutPro(PrintContext printContext, ref EscCommand escCommand, DepositPrintOutData outData)
        {
            // All layout arithmetic uses this 40-column width; the divider built below is 40
            // dashes.
            const int printWidth = 40;
            string str;
            string content;
            int spaceLen;
            string divider = "";
            for (int i = 1; i <= printWidth; i++)
            {
                divider += "-";
            }

            escCommand.SetBlackFontA();
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);

            escCommand.OutPutToPrinter(divider);

            str = "DEPOSIT RECEIPT";
            // Centres the title within half the width: (40 / 2 - 15) / 2 = 2, so the title is
            // preceded by two spaces.
            int midSpaceLen = ((printWidth / 2) - str.Length) / 2;
            escCommand.SetBlackFontB();
            content = FormatHelper.PaddingStringFormat("{0,-" + midSpaceLen + "}{1}", "", str);
            escCommand.OutPutToPrinter(content);

            escCommand.SetBlackFontA();

            str = "CUSTOMER NAME: ";
            // The name, member ID and operator lines show only the first deposit's values.
            content = outData.Deposits.First().CustomerName;
            spaceLen = printWidth - str.Length;
            // The value is right-aligned in a field of spaceLen columns, here 40 - 15 = 25, so
            // label and value together span 40 columns.
            content = FormatHelper.PaddingStringFormat("{0}{1," + spaceLen + "}", str, content);
            escCommand.OutPutToPrinter(content);

            str = "Date: ";
            content = outData.Deposits.First().DepositDate.ToString("dd/MM/yyyy HH:mm:ss");
            spaceLen = printWidth - str.Length;
            content = FormatHelper.PaddingStringFormat("{0}{1," + spaceLen + "}", str, content);
            escCommand.OutPutToPrinter(content);

            // total
            str = "Deposit:"; 
            // The total line sums every deposit, then the loop below lists each deposit by payment
            // method; for example, deposits of 10 and 5 print Deposit: 15 followed by two method
            // lines.
            content = outData.Deposits.Sum(x => x.Amount).FormatCurrency();
            spaceLen = printWidth - str.Length;
            content = FormatHelper.PaddingStringFormat("{0}{1," + spaceLen + "}", str, content);
            escCommand.OutPutToPrinter(content);

            //gateway 
            foreach (var deposit in outData.Deposits)
            {
                str = deposit.PaymentMethod + ":";
                content = deposit.Amount.FormatCurrency();
                spaceLen = printWidth - str.Length;
                content = FormatHelper.PaddingStringFormat("{0}{1," + spaceLen + "}", str, content);
                escCommand.OutPutToPrinter(content);
            }
                       
            // member ID 
            str = "ID:#";
            content = outData.Deposits.First().MemberID;
            spaceLen = printWidth - str.Length;
            content = FormatHelper.PaddingStringFormat("{0}{1," + spaceLen + "}", str, content);
            escCommand.OutPutToPrinter(content);

            // Process by
            str = "Operator: ";
            content = outData.Deposits.First().OpName;
            spaceLen = printWidth - str.Length;
            content = FormatHelper.PaddingStringFormat("{0}{1," + spaceLen + "}", str, content);
            escCommand.OutPutToPrinter(content);

            escCommand.OutPutToPrinter(divider);
            // The print time comes from DateUtils.LocalTime when the job is built, separate from
            // the deposit date printed above.
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));

            //feed paper
            escCommand.OutPutToPrinter(" ");
            // The blank line before this gives a spacer ahead of the partial cut.
            escCommand.AddFeedPaperCutPartial();
        }
    }
}
