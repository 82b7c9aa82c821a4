/*
 * Builds the receipt for a paid-out cash record. Print loads the record named by the job's
 * BusinessNo, picks the default printer for that record's machine, and fills an EscCommand through
 * PrintOutPro before wrapping it in a PrintBuildResult tied to that printer. A missing record
 * throws a MessageException, while a missing printer returns a no-print result instead. Validate
 * always succeeds and AfterPrinted does nothing, so all the checks happen inside Print. The layout
 * assumes a 40-character line, and every centred row takes its padding from that width.
 */
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.CashOut;

public class PayOutPrintExecutor: IPrintExecutor
{

    [Ninject.Inject]
    public IPayOutService PayOutService { get; set; }
    public PrintBuildResult Validate(PrintContext printContext)
    {
        return PrintBuildResult.SuccessResult();
    }

    public void AfterPrinted(PrintJob printJob)
    {
        
    }

    public PrintBuildResult Print(PrintContext printContext)
    {
        // BusinessNo is used as the payout's id. The record supplies the machine, amount,
        // description, operator and payment date printed below.
        var payOut = PayOutService.GetById(printContext.PrintJob.BusinessNo);
        if (payOut == null)
        {
            throw new MessageException(QuokkaMessageType.税控设备打印失败, "");
        }
        var printerDeviceItem = printContext.GetDefaultPrinter(payOut.MachineID);
        if (printerDeviceItem == null)
        {
            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.未设定打印机));
        }
        // Language and feed settings come from the context's printer configuration, while the
        // thermal flag comes from the printer item chosen above.
        var escCommand =
            new EscCommand(printContext.PrinterDevice.SupportChinese, (printerDeviceItem.Thermal),
                printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
        PrintOutPro(printContext, ref escCommand, payOut);
        // The result carries the job's id and kind, plus one item that pairs the chosen printer
        // with the built commands.
        return new PrintBuildResult() { PrintJobId = printContext.PrintJob.JobId,JobKind = printContext.PrintJob.JobKind }
            .AddItem(printerDeviceItem, escCommand);
    }
    private void PrintOutPro(PrintContext printContext, ref EscCommand escCommand, PayOut payOut)
        {
            // Line width in characters; the dash rule and every padding width below derive from
            // it.
            var chars = 40;
            string str = string.Empty;
            string format = string.Empty;
            string line = string.Empty;

            for (int i = 1; i <= chars; i++)
            {
                line += "-";
            }

            escCommand.SetBlackFontA();
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);
            escCommand.OutPutToPrinter(line);

            escCommand.SetBlackFontB();
            str = "Paid Out";
            // The title indent is (40 - 16) / 4 = 6, giving the format "{0,6}{1}": an empty first
            // argument padded to six columns, then the title.
            format = "{0," + ((chars - 16) / 4).ToString() + "}{1}";
            string s1 = FormatHelper.PaddingStringFormat(format, "", str);
            escCommand.OutPutToPrinter(s1);

            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(line);
            
            str = FormatHelper.PaddingStringFormat("CASH:    {0}", payOut.Amount.ToString("f2"));
            // Padding is half the unused width, using integer division. For an amount of 12.50 the
            // row "CASH:    12.50" is 14 characters, so paddingLeft is (40 - 14) / 2 = 13 and the
            // format becomes "{0,13}".
            int paddingLeft = (chars - str.Length) / 2;
            format = "{0," + paddingLeft.ToString() + "}";
            escCommand.OutPutToPrinter(FormatHelper.PaddingStringFormat(format, str));
            
            
            // The total row shows the same Amount as the cash row and is padded the same way.
            str = FormatHelper.PaddingStringFormat("TOTAL:   {0}", payOut.Amount.ToString("f2"));
            paddingLeft = (chars - str.Length) / 2;
            format = "{0," + paddingLeft.ToString() + "}";
            escCommand.OutPutToPrinter(FormatHelper.PaddingStringFormat(format, str));
            
            // A null description prints as an empty row. A description longer than 40 characters
            // makes paddingLeft negative, so it is written as it is, without a format.
            str = payOut.Description ?? string.Empty;
            paddingLeft = (chars - str.Length) / 2;
            if (paddingLeft < 0)
            {
                s1 = $"{str}";
            }
            else
            {
                format = "{0," + paddingLeft.ToString() + "}";
                // Here the empty first argument takes the padding width and the description
                // follows it, unlike the single-argument rows around it.
                s1 = FormatHelper.PaddingStringFormat(format, "", str);
            }
           
            escCommand.OutPutToPrinter(s1);
            
            str = $"Operator: {payOut.OpName}";
             paddingLeft = (chars - str.Length) / 2;
            format = "{0," + paddingLeft.ToString() + "}";
            escCommand.OutPutToPrinter(FormatHelper.PaddingStringFormat(format, str));

            // The date row is "Date: " plus 19 characters, 25 in all, so paddingLeft is (40 - 25)
            // / 2 = 7.
            str = "Date: " + payOut.PaymentDate.ToString("dd/MM/yyyy HH:mm:ss") ;
            paddingLeft = (chars - str.Length) / 2;
            format = "{0," + paddingLeft.ToString() + "}";
            escCommand.OutPutToPrinter(FormatHelper.PaddingStringFormat(format, str));

            escCommand.OutPutToPrinter(line);

            //print date
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));

            //paper feed & cut
            for (int i = 1; i <= 7; i++)
            {
                // Seven blank lines are fed after the print time, before the partial cut ends the
                // receipt.
                escCommand.OutPutToPrinter(" ");
            }

            escCommand.AddFeedPaperCutPartial();
        }
}
