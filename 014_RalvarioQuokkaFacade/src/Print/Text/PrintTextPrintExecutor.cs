/*
 * Prints the free text carried in the job's BusinessAttach. Print picks the default printer found
 * by the job's MerchantId, builds the commands through PrintOutPro, and returns a result holding
 * that printer and command set. Reprinted jobs get a REPRINT heading, and every job ends with the
 * local print time and a partial cut. Validate always succeeds and AfterPrinted does nothing.
 */
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;

namespace Ralvario.Quokka.Facade.Print.Text;

public class PrintTextPrintExecutor: IPrintExecutor
{
    
   [Ninject.Inject] public IPayOutService PayOutService { get; set;}
    public PrintBuildResult Validate(PrintContext printContext)
    {
        return PrintBuildResult.SuccessResult();
    }

    public PrintBuildResult Print(PrintContext printContext)
    {
        var printerDeviceItem = printContext.GetDefaultPrinter(printContext.PrintJob.MerchantId);

        // A missing printer gives a no-print result rather than an exception.
        if (printerDeviceItem == null)
        {
            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.未找到打印机));
        }
        var escCommand =
            new EscCommand(printContext.PrinterDevice.SupportChinese, (printerDeviceItem.Thermal),
                printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
        // BusinessAttach is passed as the text body, and IsReprint decides whether the heading is
        // added.
        if( PrintOutPro(printContext, printContext.PrintJob.BusinessAttach, ref escCommand, printContext.PrintJob.IsReprint))
        {
            return new PrintBuildResult() { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                   .AddItem(printerDeviceItem, escCommand);
        }
        else
        {
            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.未找到打印机));

        }

    }

    public void AfterPrinted(PrintJob printJob)
    {
        
    }

    private bool PrintOutPro(PrintContext printContext, string text, ref EscCommand escCommand, bool reprint = false)
            {
                if(reprint){
                    escCommand.SetBlackFontB();
                    // PadLeft(13) puts six spaces before the seven letters, giving a 13-character
                    // heading in font B.
                    escCommand.OutPutToPrinter("REPRINT".PadLeft(13));
                    escCommand.OutPutToPrinter(" ");
                }

                escCommand.SetBlackFontA();
                // The body is passed to StringUtils.MiddleString with a width of 40 and a newline
                // separator, then sent in font A.
                escCommand.OutPutToPrinter(Infrastructure.Common.Utilities.StringUtils.MiddleString(text,40,new string[]{"\n"}));
            
                escCommand.SetBlackFontA();

                escCommand.OutPutToPrinter(" ");
                // The 14-character prefix (seven spaces plus "Print: ") and the 19 date characters
                // fill 33 columns.
                escCommand.OutPutToPrinter("       Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));
                escCommand.OutPutToPrinter(" ");
                escCommand.AddFeedPaperCutPartial();
               
                return true;
            }
}
