/*
 * Prints a receipt for a gift card sale on the default printer of the machine that ran the job.
 * Print first resolves that printer. BuildGiftCardPaymentData then turns the gift card sales
 * records for the job's BusinessNo into a GiftCardPaymentOutData, and PrintOutPro writes that data
 * as 40-column ESC text. When the printer or the sales data is missing, a no-print result is
 * returned with a matching message. Validate and AfterPrinted do no work.
 */
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Facade.Print.GiftCardPayment;
using Ralvario.Quokka.GiftCard.Service.Application;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Facade.Print.JobList
{
  public class GiftCardPaymentPrintExecutor : IPrintExecutor
  {
    [Inject]
    public IGiftCardSalesService GiftCardSalesService { get; set; }

    /// <summary>
    /// Performs no checks and reports success for every context.
    /// </summary>
    public  PrintBuildResult Validate(PrintContext printContext)
    {
      return  PrintBuildResult.SuccessResult();
    }

    public  PrintBuildResult Print(PrintContext printContext)
    {
      // The printer is looked up by the job's MachineID, so the receipt goes to the default
      // printer of the machine that raised the job.
      var printerDevice = printContext.GetDefaultPrinter(printContext.PrintJob.MachineID);
      if (printerDevice == null)
        return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoPrinterIsconfigured));

      var outData = BuildGiftCardPaymentData(printContext);
      if (outData == null)
      {
        return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoItemsToPrint));
      }

      // Chinese support and feed line counts come from printContext.PrinterDevice, while thermal
      // mode comes from the default printer found above.
      var escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printerDevice.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);

      // escCommand is passed by reference so that PrintOutPro and the bill-head helper write into
      // the same command that is then attached to the result.
      if (PrintOutPro(printContext, ref escCommand, outData))
      {
        return new PrintBuildResult
        {
          PrintJobId = printContext.PrintJob.JobId,
          JobKind = printContext.PrintJob.JobKind
        }.AddItem(printerDevice, escCommand);
      }

      return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoItemsToPrint));
    }

    public void AfterPrinted(PrintJob printJob)
    {
    }

    private GiftCardPaymentOutData BuildGiftCardPaymentData(PrintContext printContext)
    {
      var giftCardSales = GiftCardSalesService.GetGiftCardSales(printContext.PrintJob.BusinessNo);
      // A null list, or one whose first entry is null, yields null, and Print answers that with
      // NoItemsToPrint.
      if (giftCardSales == null || giftCardSales.FirstOrDefault() == null)
      {
        return null;
      }

      // Card-level fields such as ID, sale date, operator, expiry, card amount and machine are all
      // taken from the first sales record only.
      var giftCardFirstPaySales = giftCardSales.FirstOrDefault();

      GiftCardPaymentOutData outData = new GiftCardPaymentOutData();
      outData.CardCode = giftCardFirstPaySales.GiftCardID;
      outData.PaymentTime = giftCardFirstPaySales.SalesDate;
      outData.Opreater = giftCardFirstPaySales.OpName;
      outData.ExpireTime = giftCardFirstPaySales.ExpireDate;
      outData.GiftCardAmount = giftCardFirstPaySales.CardAmount;
      outData.MachineID = giftCardFirstPaySales.MachineID;

      decimal amount = 0;
      var payBy = new List<GiftCardPaymentMethodOutData>();
      // Each sales record becomes one pay-by line and adds its PaidAmount to the total.
      // ChangeAmount is overwritten on every pass, so the last record's Change is kept. For
      // example, records paying 30 and 25 with change 0 and 5 give Amount 55 and ChangeAmount 5.
      foreach (var sales in giftCardSales)
      {
        var method = new GiftCardPaymentMethodOutData();
        method.PaymentMethod = sales.PaymentMethod;
        method.Amount = sales.PaidAmount;
        payBy.Add(method);
        amount += sales.PaidAmount;
        outData.ChangeAmount = sales.Change;
      }

      outData.Amount = amount;
      outData.PayBy = payBy;
      return outData;
    }

    private bool PrintOutPro(PrintContext printContext, ref EscCommand escCommand, GiftCardPaymentOutData outData)
    {
      string title ;

      // Receipt width in characters, used both for the rule and for right-aligning each value.
      int length = 40;
      string lineStr = "";
      for (int i = 1; i <= length; i++)
      {
        lineStr += "-";
      }

      escCommand.SetBlackFontA();
      // The shared bill head is written in font A before the first rule.
      CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);

      escCommand.OutPutToPrinter(lineStr);

      escCommand.SetBlackFontB();

      title = "RECEIPT";
      // (40 - 16) / 4 is 6 in integer division, giving the format "{0,6}{1}". The empty first
      // argument fills six columns ahead of the title.
      var format = "{0," + ((length - 16) / 4).ToString() + "}{1}";
      var strFormat = FormatHelper.PaddingStringFormat(format, "", title);
      escCommand.OutPutToPrinter(strFormat);

      escCommand.SetBlackFontA();
      escCommand.OutPutToPrinter(lineStr);



      title = "Gift Card ID: ";
      var strData = outData.CardCode;
      int formatLength = length - title.Length;
      // "{0}{1,N}" right-aligns the value in N = 40 - title length columns, so title and value
      // together fill the line. "Gift Card ID: " is 14 characters, giving {1,26}.
      format = "{0}{1," + (formatLength).ToString() + "}";
      strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
      escCommand.OutPutToPrinter(strFormat);


      title = "Available Amount:";
      strData = FormatHelper.FormatCurrency(outData.GiftCardAmount);
      formatLength = length - title.Length;
      format = "{0}{1," + (formatLength).ToString() + "}";
      strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
      escCommand.OutPutToPrinter(strFormat);
      
      // Adds the change back to the paid total to show the amount tendered. With Amount 55 and
      // ChangeAmount 5, the line reads 60.
      decimal paymentAmount = outData.Amount + outData.ChangeAmount;
      title = "Payment Amount:";
      strData = FormatHelper.FormatCurrency(paymentAmount);

      formatLength = length - title.Length;
      format = "{0}{1," + (formatLength).ToString() + "}";
      strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
      escCommand.OutPutToPrinter(strFormat);


      title = "Machine ID: ";
      strData = outData.MachineID;
      formatLength = length - title.Length;
      format = "{0}{1," + (formatLength).ToString() + "}";
      strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
      escCommand.OutPutToPrinter(strFormat);
      
      foreach (var payBy in outData.PayBy)
      {
        title = payBy.PaymentMethod + ":";
        decimal payMethodAmount = payBy.Amount;
        // Only a method named exactly "CASH" shows its amount plus the change. For example, cash
        // paid 25 with change 5 prints 30.
        if (payBy.PaymentMethod == "CASH")
        {
          payMethodAmount = payBy.Amount + outData.ChangeAmount;
        }
        strData = FormatHelper.FormatCurrency(payMethodAmount);
        formatLength = length - title.Length;
        format = "{0}{1," + (formatLength).ToString() + "}";
        strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
        escCommand.OutPutToPrinter(strFormat);
      }

      title = "Activation time: ";
      strData = outData.PaymentTime.ToString("dd/MM/yyyy HH:mm:ss");
      formatLength = length - title.Length;
      format = "{0}{1," + (formatLength).ToString() + "}";
      strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
      escCommand.OutPutToPrinter(strFormat);
      
      // The expiration line is printed only when the sale has an expiry date.
      if (outData.ExpireTime.HasValue)
      {
        title = "Expiration time: ";
        strData = outData.ExpireTime.Value.ToString("dd/MM/yyyy HH:mm:ss");
        formatLength = length - title.Length;
        format = "{0}{1," + (formatLength).ToString() + "}";
        strFormat = FormatHelper.PaddingStringFormat(format, title, strData);
        escCommand.OutPutToPrinter(strFormat);  
      } 


      escCommand.OutPutToPrinter(lineStr);
      // The footer shows the local print time, separate from the activation time above.
      escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));

      escCommand.OutPutToPrinter(" ");
      escCommand.AddFeedPaperCutPartial();

      return true;
    }
    
  }
}
