/*
 * Prints a short "go with" slip for an order on the kitchen printers its items are routed to.
 * Print loads the order named by the job's BusinessNo, then gathers the printer ports of the
 * order's menu items. It writes one ESC slip for each configured printer that has GoWithMessage
 * turned on, and collects them all in a single PrintBuildResult. The slip shows the table or a
 * short order number, the job's attached text and the current time. Validate and AfterPrinted do
 * no work.
 */
using System;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Facade.Print.GoWithMessage
{
  public class GoWithMessageExecutor : IPrintExecutor
  {
    [Inject]
    public IOrderService OrderService { get; set; }

    [Inject]
    public IMenuItemService MenuItemService { get; set; }

    /// <summary>
    /// Performs no checks and reports success for every context.
    /// </summary>
    public  PrintBuildResult Validate(PrintContext printContext)
    {
      return  PrintBuildResult.SuccessResult();
    }

    public  PrintBuildResult Print(PrintContext printContext)
    {
      // The print job's BusinessNo is treated as the order number when the order is loaded.
      OrderHead orderHead = OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
      if (orderHead == null)
      {
        return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoItemsToPrint));
      }
      // An order whose OrderNo is blank or whitespace skips slip building and gets the
      // NoItemsToPrint result at the end of the method.
      if(!string.IsNullOrWhiteSpace(orderHead.OrderNo))
      {
        var menuItems = MenuItemService.ListByItemCodes(orderHead.OrderItems.Select(x => x.ItemCode).Distinct().ToList());
        // Each menu item routes to up to four printer ports, and all four are taken from every
        // item. Duplicates are dropped, so each port is visited once and gets at most one slip.
        var printers = menuItems.Select(x=>x.PrinterPort).Concat(menuItems.Select(x=>x.PrinterPort1)).Concat(menuItems.Select(x=>x.PrinterPort2)).Concat(menuItems.Select(x=>x.PrinterPort3)).Distinct().ToList();
        if(printers.Count()==0)
        {
          return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoItemsToPrint));
        }
        string lineStr="";
        // Builds a 20-character '=' rule, printed above and below the slip.
        for (int i = 1; i <= 20; i++)
        {
          lineStr += "=";
        }

        PrintBuildResult result = null;
        foreach (var printPort in printers)
        {
          // A port is matched to the device's PrinterItems by PrinterNo. A port with no match, an
          // incomplete configuration or GoWithMessage off is skipped.
          var printer = printContext.PrinterDevice.PrinterItems.FirstOrDefault(x=>x.PrinterNo == printPort);
          if(printer!=null&&printer.IsConfigCompelete()&&printer.GoWithMessage)
          {
            // Chinese support and feed line counts come from the device, thermal mode from the
            // matched printer.
            var command = new EscCommand(printContext.PrinterDevice.SupportChinese, printer.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            command.SetBlackFontB();
            command.OutPutToPrinter(lineStr);
            var tableNo = String.IsNullOrEmpty(orderHead.TeamTables) ? orderHead.TableNo : orderHead.TeamTables;
            // Table-service dine-in orders always show the table. Other order types show a short
            // order number instead when the profile option asks for it.
            if (orderHead.OrderType != OrderTypeEnum.TableServiceDineIn && printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
            {
              // Reads the three characters starting at index 7 of OrderNo and keeps the last two
              // digits. For example, "235" becomes 35 and prints as "#035", while "200" becomes 0,
              // is raised to 100 and prints as "#100".
              int orderNo = Convert.ToInt32(orderHead.OrderNo.Substring(7, 3));
              orderNo = orderNo % 100;
              if (orderNo == 0)
              {
                orderNo = 100;
              }

              tableNo = "#" + orderNo.ToString().PadLeft(3, '0');
            }
            command.OutPutToPrinter("GO WITH TABLE: " + tableNo);
            
            if (!string.IsNullOrEmpty(printContext.PrintJob.BusinessAttach))
            {
              command.OutPutToPrinter(printContext.PrintJob.BusinessAttach);
            }
            command.OutPutToPrinter(DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm tt"));
            command.OutPutToPrinter(lineStr);
            command.OutPutToPrinter(" ");
            command.OutPutToPrinter(" ");
            command.AddFeedPaperCutPartial();

            // One slip for each eligible printer, all in one result.
            result = (result ?? new PrintBuildResult
            {
              PrintJobId = printContext.PrintJob.JobId,
              JobKind = printContext.PrintJob.JobKind
            }).AddItem(printer, command);
          }
        }
        // A null result here means no port matched an eligible printer, which is reported as
        // NoItemsConfigToPrint rather than NoItemsToPrint.
        return result ?? PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoItemsConfigToPrint));
      }
      return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoItemsToPrint));
      
    }

    public void AfterPrinted(PrintJob printJob)
    {
    }
  }
}
