/*
 * Builds the printer commands for a parking voucher tied to an order. Print finds the default
 * printer for the job's machine and loads the order by the job's business number. It refuses
 * orders dated before today. It then writes a header, a centred title and one barcode. The barcode
 * joins three fixed prefixes, four characters of the order number, an amount band code and the
 * order date. Validate always succeeds and AfterPrinted does nothing, so every check happens
 * inside Print.
 */
using Ninject;
using System;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.ParkingVoucher
{
    public class ParkingVoucherPrintExecutor : IPrintExecutor
    {
        /// <summary>
        /// Ninject sets this by property injection, so it must be set before Print runs; otherwise
        /// the order lookup fails with a null reference.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }


        /// <summary>
        /// No pre-check is done here: every refusal (no printer, no order, stale order) comes back
        /// from Print as a no-print result.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }


        public PrintBuildResult Print(PrintContext printContext)
        {
            PrinterDeviceItem printer = printContext.GetDefaultPrinter(printContext.PrintJob.MachineID);
            if (printer == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoFoundPrimaryPrinter));
            }


            string id = "S8008";
            string machineid = "M199";
            string workstationid = "W9999";

            if (id == "" || machineid == "" || workstationid == "")
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintJobProcessFailed));
            }


            DateTime create_date_time;
            decimal payment_amount;
            string str_temp;
            // The job's BusinessNo is used as the order number; a null order ends the job before
            // any command is built.
            OrderHead takingTicket = this.OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            if (takingTicket == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoOrderNotFind));
            }


            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printer.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);


            create_date_time = takingTicket.OrderDate;
            payment_amount = takingTicket.Amount;

            // DateTime.Today is midnight of the current local day, so an order placed late
            // yesterday is refused and one placed just after midnight today passes.
            if (create_date_time < DateTime.Today)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintJobProcessFailed));
            }

            // The header is either the configured logo or the textual bill head, never both.
            escCommand.SetBlackFontA();
            if (printContext.PrinterDevice.PrintLogoOnPOSPrinter)
            {
                CommonPrinterUtil.PrintLogoToPOSPrinter(printContext, ref escCommand);
            }
            else
            {
                CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);
            }


            escCommand.OutPutToPrinter(" ");
            str_temp = "PARKING VOUCHER";
            // Centres the title on a 40-column line: (40 - 15) / 2 = 12 gives "{0,-12}{1}", which
            // pads an empty string to 12 spaces before the text.
            str_temp = String.Format("{0,-" + ((40 - str_temp.Length) / 2).ToString() + "}{1}", "", str_temp);
            escCommand.OutPutToPrinter(str_temp);

            // Substring(6, 4) takes the characters at indexes 6 to 9 of the order number and
            // throws if it is shorter than 10 characters.
            str_temp = id + machineid + workstationid + takingTicket.OrderNo.Substring(6, 4);
            // An amount of exactly 20 also takes the "01" band; only amounts below 20 get "02".
            if (payment_amount >= 20)//amount>20
            {
                str_temp += "01";
            }
            else
            {
                str_temp += "02";
            }
            // The date adds six digits (two each for day, month and two-digit year), followed by a
            // trailing "0".
            str_temp = str_temp + create_date_time.ToString("ddMMyy") + "0";
            CommonPrinterUtil.PrintBarcode(printContext, ref escCommand, str_temp);
            escCommand.OutPutToPrinter(" ");
            escCommand.AddFeedPaperCutPartial();

            // The result pairs the chosen printer with the finished command buffer, tagged with
            // the job's id and kind.
            return new PrintBuildResult
            {
                PrintJobId = printContext.PrintJob.JobId,
                JobKind = printContext.PrintJob.JobKind

            }.AddItem(printer, escCommand);

        }

        /// <summary>
        /// Nothing is recorded after printing.
        /// </summary>
        public void AfterPrinted(PrintJob printJob)
        {



        }
    }
}
