/*
 * Turns a queued daily-report print job into ESC printer commands for a 40-column receipt. Print
 * deserializes the job's BusinessAttach JSON into a DaiyReportPrintReq, fetches data through the
 * injected ReportFacade, and branches on PrintType: 2 gives a journal of orders, 0 the full daily
 * report, 1 a shorter summary, and any other value fails. Each branch looks up the default printer
 * for the request's MachineID, builds one EscCommand from the printer settings, and lets a
 * matching ...ToPrinter helper write the whole layout into that command by ref. The branch then
 * returns a PrintBuildResult that carries the command. Validate accepts every job and AfterPrinted
 * does nothing, so all of the work happens inside Print.
 */
using Newtonsoft.Json;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Hardware.Service;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.DailyReport
{
    /// <summary>
    /// Print executor for daily and journal reports. Its only state is the injected ReportFacade,
    /// and each Print call builds its own request, data and EscCommand locally.
    /// </summary>
    public class DailyReportExecutor : IPrintExecutor
    {
        /// <summary>
        /// Ninject property injection: the kernel fills this when it resolves the executor. An
        /// instance made with plain new leaves it null, and Print then throws a
        /// NullReferenceException on its first facade call.
        /// </summary>
        [Inject]
        public ReportFacade ReportFacade { get; set; }

        /// <summary>
        /// Performs no checks and returns success for every context. A malformed BusinessAttach or
        /// missing printer only shows up later, inside Print.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        /// <summary>
        /// Entry point for the job. It reads the request from the job's JSON payload, picks the
        /// data source and the layout from PrintType, and returns whatever the chosen branch
        /// builds.
        /// </summary>
        public PrintBuildResult Print(PrintContext printContext)
        {
            //prepare data
            DaiyReportPrintReq reportReq = JsonHelper.DeserializeJsonToObject<DaiyReportPrintReq>(printContext.PrintJob.BusinessAttach);
            // PrintType 2 is tested first, so journal requests only call ListJournal and never
            // trigger a GetDailyReport query.
            if (reportReq.PrintType == 2)
            {
                IEnumerable<DailyReportJournalDTO> dailyJournalList = ReportFacade.ListJournal(reportReq);
                return PrintJournal(printContext, reportReq, dailyJournalList);
            }
            // A single daily-report fetch serves both remaining layouts. Types 0 and 1 differ only
            // in how much of this DTO they print.
            DailyReportDTO dailyReport = ReportFacade.GetDailyReport(reportReq);
            if (reportReq.PrintType == 0)
            {
                return PrintNormal(printContext, reportReq, dailyReport);
            }
            else if (reportReq.PrintType == 1)
            {
                return PrintSimple(printContext, reportReq, dailyReport);
            }

            // Reached for any PrintType other than 0, 1 or 2, for example 3. The result only has
            // Result set to Failed, with no job id, job kind or printer items.
            return new PrintBuildResult() { Result = PrintProcessResultEnum.Failed };


        }

        /// <summary>
        /// Empty hook. Nothing about the job is updated once printing has finished.
        /// </summary>
        public void AfterPrinted(PrintJob printJob)
        {

        }



        /// <summary>
        /// Builds the full daily report for one printer. It resolves the printer, creates the
        /// command, lets PrintOutToPrinter fill it, and wraps the command into the result.
        /// </summary>
        private PrintBuildResult PrintNormal(PrintContext printContext, DaiyReportPrintReq reportReq, DailyReportDTO dailyReport)
        {
            // The printer is resolved from the request's MachineID. When the context has no
            // default printer for that machine, the method returns a no-print result with a
            // localized message, and no command is built.
            PrinterDeviceItem printerDeviceItem = printContext.GetDefaultPrinter(reportReq.MachineID);

            if (printerDeviceItem == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoMachineOrPrinterForReport));
            }

            // Command settings come from two places: Chinese support and the feed-line counts come
            // from the context's PrinterDevice, while the thermal flag comes from the resolved
            // printer item.
            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese,
                printerDeviceItem.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob,
                printContext.PrinterDevice.FeedLinesBeforeCut);

            // The helper's bool is not read here. When the report is null, the helper writes
            // nothing, yet the command is still added to the result below.
            PrintOutToPrinter(printContext, ref escCommand, reportReq, dailyReport);


            // The result copies JobId and JobKind from the context's job. AddItem pairs the chosen
            // printer with the filled command and passes the literal 1 as its third argument.
            return new PrintBuildResult() { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                .AddItem(printerDeviceItem, escCommand, 1);
        }


        /// <summary>
        /// Same flow as PrintNormal, line for line. The only difference is that
        /// PrintSimpleToPrinter writes the shorter summary layout.
        /// </summary>
        private PrintBuildResult PrintSimple(PrintContext printContext, DaiyReportPrintReq reportReq, DailyReportDTO dailyReport)
        {
            PrinterDeviceItem printerDeviceItem = printContext.GetDefaultPrinter(reportReq.MachineID);

            if (printerDeviceItem == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoMachineOrPrinterForReport));
            }

            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese,
                printerDeviceItem.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob,
                printContext.PrinterDevice.FeedLinesBeforeCut);

            PrintSimpleToPrinter(printContext, ref escCommand, reportReq, dailyReport);


            return new PrintBuildResult() { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                .AddItem(printerDeviceItem, escCommand, 1);
        }

        /// <summary>
        /// Journal variant. It takes the order list fetched in Print instead of a DailyReportDTO,
        /// but resolves the printer and builds the command the same way as the other two.
        /// </summary>
        private PrintBuildResult PrintJournal(PrintContext printContext, DaiyReportPrintReq reportReq, IEnumerable<DailyReportJournalDTO> dailyJournalList)
        {
            PrinterDeviceItem printerDeviceItem = printContext.GetDefaultPrinter(reportReq.MachineID);

            if (printerDeviceItem == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NoMachineOrPrinterForReport));
            }
            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese,
                          printerDeviceItem.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob,
                          printContext.PrinterDevice.FeedLinesBeforeCut);
            // PrintJournalToPrinter returns false for a null or empty list without writing
            // anything. Its result is ignored, so a result item is still returned.
            PrintJournalToPrinter(printContext, ref escCommand, reportReq, dailyJournalList);
            return new PrintBuildResult() { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                .AddItem(printerDeviceItem, escCommand, 1);
        }

        /// <summary>
        /// Writes the full report in a fixed order: bill head, title, category sales, optional item
        /// groups, payment methods, discounts, item counts, the totals block, cash declaration,
        /// account and pre-order sections, and finally the report period, operator and machine
        /// footer. It always returns true after writing the last line.
        /// </summary>
        private bool PrintOutToPrinter(PrintContext printContext, ref EscCommand escCommand, DaiyReportPrintReq reportReq, DailyReportDTO dailyReport)
        {
            // A null report writes nothing at all, not even the bill head, and the method returns
            // false.
            if (dailyReport == null)
            {
                return false;
            }

            // All column maths assumes this width. Every "(printWidth - 40) / 2" expression gives
            // 0, so the indent format becomes "{0,-0}{1}" and lines print with no indent. With a
            // width of 48, the same expression would indent every such line by 4 spaces.
            int printWidth = 40;
            // The font is set to black font A before the bill head, so the report starts in the
            // default colour, whatever the command held before.
            escCommand.SetBlackFontA();
            //印刷头：公司，分店地址之类的。
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);


            // The separator is exactly 40 dashes, so it fills the print width with no padding.
            string itemline = "----------------------------------------";

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            //标题
            itemline = "              DAILY REPORT";
            // Every line in this method goes through the same zero-width indent before
            // OutPutToPrinter.
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // Header text is spaced to match the 20/4/16 column format used by the category rows
            // below.
            itemline = "Category             Qty          Amount";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            string tmpName = "";
            decimal totalTemp = 0;
            // One row per category. This loop also sums the row amounts into totalTemp for the
            // "Total Sales:" line that follows.
            foreach (DailyReportCategory category in dailyReport.CategoryList)
            {
                tmpName = category.Category;
                // Names longer than 20 characters are cut to their first 17 characters plus "...",
                // which fills the 20-character column exactly. For example, a 24-character name
                // becomes 17 characters + "..." = 20.
                if (category.Category.Length > 20)
                {
                    tmpName = FormatHelper.Substring(category.Category, 0, 17) + "...";
                }
                // The three columns add up to 40 characters: the name is left-aligned in 20, the
                // quantity right-aligned in 4, and the amount right-aligned in 16. The "0.###"
                // format drops trailing zeros, so 2.500 prints as "2.5" and 3 prints as "3".
                itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                    tmpName, category.TotalQty.ToString("0.###"), FormatHelper.FormatCurrency(category.Amount));
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
                // The running total covers only the category amounts that were printed. It is
                // separate from dailyReport.TotalSales, which appears later under "Total
                // Sales(+):".
                totalTemp += category.Amount;
            }


            //Total 
            var title = "Total Sales:";
            var content = FormatHelper.FormatCurrency(totalTemp);
            // The blank middle field is padded to whatever width is left, so the amount ends at
            // column 40. "Total Sales:" is 12 characters; with a 7-character amount, the gap is 40
            // − 12 − 7 = 21.
            itemline = FormatHelper.PaddingStringFormat("{0}{1,-" + (printWidth - title.Length - content.Length).ToString() + "}{2}", title, "", content);

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            #region item group

            // The item-group block, including its closing rule, is printed only when the profile
            // option PrintGroupSalesOnDailyReport is on and the list has at least one entry.
            if (printContext.ProfilePrintOption.PrintGroupSalesOnDailyReport)
            {
                if (dailyReport.ItemGroupList.Count() > 0)
                {
                    foreach (DailyReportItemGroup group in dailyReport.ItemGroupList)
                    {
                        // Group names go into the same 20/4/16 columns but are not shortened. A
                        // name longer than 20 characters pushes the quantity and amount further
                        // right on that row.
                        itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                     group.ItemGroup, group.Qty.ToString("0.###"), FormatHelper.FormatCurrency(group.Amount));
                        itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                        escCommand.OutPutToPrinter(itemline);
                    }
                    itemline = "----------------------------------------";
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);
                }
            }
            #endregion item group


            // Holds the amount of a DEPOSIT payment row. It is used only to decide whether the
            // deposit footnote is printed after the totals.
            decimal giftcardTempTotal = 0;

            // One row per payment method, printed in the same 20/4/16 layout as the categories.
            foreach (DailyReportRecvAcct acct in dailyReport.RecvAcctList)
            {
                string tempPayBy = acct.PayBy;
                // This writes the display label back onto each DTO row. The rows in
                // dailyReport.RecvAcctList leave this method with PrintPayBy set.
                acct.PrintPayBy = acct.PayBy;

                // The match ignores case because of ToUpper. GIFTCARD and DEPOSIT rows get a
                // leading "*", which ties them to the footnotes printed under "Total Received:".
                if (acct.PayBy.ToUpper().Equals("GIFTCARD") || acct.PayBy.ToUpper().Equals("DEPOSIT"))
                {
                    tempPayBy = "*" + tempPayBy;

                    if (acct.PayBy.ToUpper().Equals("DEPOSIT"))
                    {
                        // The amount is assigned, not added. If there are several DEPOSIT rows,
                        // the last one wins, and the footnote only depends on whether that value
                        // is non-zero.
                        giftcardTempTotal = acct.Amount;
                    }
                    acct.PrintPayBy = tempPayBy;
                }

                itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                               acct.PrintPayBy, acct.Qty.ToString("0.###"), FormatHelper.FormatCurrency(acct.Amount));
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            //Total Received
            title = "Total Received:";
            // The received total comes from the DTO's TotalReceive field, not from adding up the
            // payment rows above.
            content = FormatHelper.FormatCurrency(dailyReport.TotalReceive);
            itemline = FormatHelper.PaddingStringFormat("{0}{1,-" + (printWidth - title.Length - content.Length).ToString() + "}{2}", title, "", content);

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            //Total don't include Gift Card payment
            if (Math.Abs(dailyReport.GiftCardPayment) >= 0.01m)
            {
                itemline = "*Total don't include Gift Card payment";
                // "{0,-40}" pads the footnote on the right with spaces to 40 characters. Text
                // longer than 40 characters is left as it is.
                itemline = FormatHelper.PaddingStringFormat("{0,-40}", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            //Total don't include Deposit payment
            if (Math.Abs(giftcardTempTotal) >= 0.01m)
            {
                itemline = "*Total don't include Deposit payment";
                itemline = FormatHelper.PaddingStringFormat("{0,-40}", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // The discount block and its closing rule are skipped completely when the list is null
            // or empty.
            if (dailyReport.DiscountList != null && dailyReport.DiscountList.Count() > 0)
            {
                foreach (DailyReportDiscount discount in dailyReport.DiscountList)
                {
                    string discountName = discount.Name;
                    // The discount Code is used as the label when the Name is null or empty. The
                    // count column shows OrderCount, not a quantity of items.
                    if (string.IsNullOrEmpty(discountName))
                    {
                        discountName = discount.Code;
                    }
                    itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                        discountName, discount.OrderCount.ToString("0.###"), FormatHelper.FormatCurrency(discount.DiscountAmount));
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);
                }
                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            // The item section and its "Item / Qty / Order" header appear only when ItemList has
            // entries.
            if (dailyReport.ItemList != null && dailyReport.ItemList.Count() > 0)
            {
                // The font is set to black font A again before the item header, so this section
                // always starts in black.
                escCommand.SetBlackFontA();
                itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}", "Item", "Qty", "Order");
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);

                foreach (DailyReportMenuItem menuItem in dailyReport.ItemList)
                {
                    string itemName = menuItem.ItemName;
                    // Uses the same truncation rule as the categories: more than 20 characters
                    // becomes the first 17 plus "...".
                    if (menuItem.ItemName.Length > 20)
                    {
                        itemName = FormatHelper.Substring(menuItem.ItemName, 0, 17) + "...";
                    }
                    // The third column holds OrderCount as a plain number formatted with "0.###",
                    // not a currency amount.
                    itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                        itemName, menuItem.Qty.ToString("0.###"), menuItem.OrderCount.ToString("0.###"));
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);
                }
                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            #region total detail
            //Total Sales
            title = "Total Sales(+):";
            // The totals block opens with the DTO's TotalSales, which can differ from the category
            // sum printed earlier.
            content = FormatHelper.FormatCurrency(dailyReport.TotalSales);
            itemline = FormatHelper.PaddingStringFormat("{0}{1,-" + (printWidth - title.Length - content.Length).ToString() + "}{2}", title, "", content);

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // Each optional line in this block is printed only when the value's magnitude is at
            // least 0.01. Values below one cent are hidden, and negative values still print.
            if (Math.Abs(dailyReport.TotalDiscount) >= 0.01m)
            {
                title = "$ Discount(-): ";
                content = FormatHelper.FormatCurrency(dailyReport.TotalDiscount);
                // The amount is padded on the left so that title plus content fill 40 characters.
                // "$ Discount(-): " is 15 characters, including its trailing space. With an
                // 8-character amount, the pad width is 40 − 15 − 8 = 17, and the line is 15 + 25 =
                // 40 characters long.
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }


            if (Math.Abs(dailyReport.VoucherDiscount) >= 0.01m)
            {
                title = "% Discount(-):";
                content = FormatHelper.FormatCurrency(dailyReport.VoucherDiscount);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.DropFraction) >= 0.01m)
            {
                title = "Drop Fraction(-):";
                content = FormatHelper.FormatCurrency(dailyReport.DropFraction);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.RedeemPoints) >= 0.01m)
            {
                title = "Points Redeem(-):";
                content = FormatHelper.FormatCurrency(dailyReport.RedeemPoints);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalRefund) >= 0.01m)
            {
                title = "Total Refund(-):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalRefund);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            // The Net Sales title carries the tax name returned by SysPrintOptions.GetGstName().
            // Branches whose Iso3 is "HKG" get a plain title with no tax name.
            title = "Net Sales (Inc " + printContext.SysPrintOptions.GetGstName() + ") (=):";

            if (printContext.ProfileBranch.Iso3 == "HKG")
            {
                title = "Net Sales (=):";
            }



            // Net Sales is printed even when it is zero, unlike the optional lines around it.
            content = FormatHelper.FormatCurrency(dailyReport.NetSales);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

            escCommand.OutPutToPrinter(itemline);

            if (Math.Abs(dailyReport.TotalRounding) >= 0.01m)
            {
                title = "Rounding Benefit(+):";
                // The sign is flipped before formatting. A TotalRounding of 0.03 prints as −0.03,
                // and −0.02 prints as 0.02.
                content = FormatHelper.FormatCurrency(0 - dailyReport.TotalRounding);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

            }

            if (Math.Abs(dailyReport.TotalTips) >= 0.01m)
            {
                title = "Total Tips(+):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalTips);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalSurcharge) >= 0.01m)
            {
                title = "Surcharge(+):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalSurcharge);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            // Shows ReceivedAccountPayment under the label "Previous Order Payment(+):".
            if (Math.Abs(dailyReport.ReceivedAccountPayment) >= 0.01m)
            {
                title = "Previous Order Payment(+):";
                content = FormatHelper.FormatCurrency(dailyReport.ReceivedAccountPayment);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.PrePaidOrder) >= 0.01m)
            {
                title = "Pre-paid Order(-):";
                content = FormatHelper.FormatCurrency(dailyReport.PrePaidOrder);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.AccountPaymentSales) >= 0.01m)
            {
                title = "Outstanding Acct Sales(-):";
                content = FormatHelper.FormatCurrency(dailyReport.AccountPaymentSales);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.Deposit) >= 0.01m)
            {
                title = "Deposit(+):";
                content = FormatHelper.FormatCurrency(dailyReport.Deposit);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.GiftcardSales) >= 0.01m)
            {
                title = "Giftcard Sales:";
                content = FormatHelper.FormatCurrency(dailyReport.GiftcardSales);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.GiftCardPayment) >= 0.01m)
            {
                title = "Giftcard Payment:";
                content = FormatHelper.FormatCurrency(dailyReport.GiftCardPayment);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            //应收金额(=)
            title = "Receivable(=):";
            // Receivable, Received and Balance always print, in that order. Balance shows the
            // DTO's OutstandingOrder value and is not calculated from the two lines above it.
            content = FormatHelper.FormatCurrency(dailyReport.TotalReceivable);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

            escCommand.OutPutToPrinter(itemline);

            title = "Received(-):";
            content = FormatHelper.FormatCurrency(dailyReport.TotalReceive);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

            escCommand.OutPutToPrinter(itemline);

            title = "Balance(=):";
            content = FormatHelper.FormatCurrency(dailyReport.OutstandingOrder);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

            escCommand.OutPutToPrinter(itemline);


            // The cash movement lines that follow each print only when their value is at least one
            // cent in magnitude.
            if (Math.Abs(dailyReport.CashPayOut) >= 0.01m)
            {
                title = "Cash Pay Out:";
                content = FormatHelper.FormatCurrency(dailyReport.CashPayOut);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.CashIn) >= 0.01m)
            {
                title = "Cash Float In:";
                content = FormatHelper.FormatCurrency(dailyReport.CashIn);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.CashOut) >= 0.01m)
            {
                title = "Cash Float Out:";
                content = FormatHelper.FormatCurrency(dailyReport.CashOut);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.CashInDrawer) >= 0.01m)
            {
                title = "Cash In Drawer:";
                content = FormatHelper.FormatCurrency(dailyReport.CashInDrawer);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);

                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                // Cash In Drawer, Cash Less Tips and Total EFTPOS Payment each switch to red font
                // A for their single line and back to black straight afterwards, so the lines
                // after them stay black.
                escCommand.SetRedFontA();
                escCommand.OutPutToPrinter(itemline);
                escCommand.SetBlackFontA();
            }

            if (Math.Abs(dailyReport.CashLessTips) >= 0.01m)
            {
                title = "Cash Less Tips:";
                content = FormatHelper.FormatCurrency(dailyReport.CashLessTips);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);

                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.SetRedFontA();
                escCommand.OutPutToPrinter(itemline);
                escCommand.SetBlackFontA();
            }
            //eftpos
            if (Math.Abs(dailyReport.TotalEFTPOSPayment) >= 0.01m)
            {
                title = "Total EFTPOS Payment:";
                content = FormatHelper.FormatCurrency(dailyReport.TotalEFTPOSPayment);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.SetRedFontA();
                escCommand.OutPutToPrinter(itemline);
                escCommand.SetBlackFontA();
            }

            if (Math.Abs(dailyReport.VoucherAmount) >= 0.01m)
            {
                title = "Total Voucher Received:";
                content = FormatHelper.FormatCurrency(dailyReport.VoucherAmount);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            // For "HKG" branches the title drops the "(Ex-Tax)" wording and becomes "Total Sales
            // :".
            if (Math.Abs(dailyReport.TotalSalesExTax) >= 0.01m)
            {
                title = "Total Sales (Ex-Tax):";
                if (printContext.ProfileBranch.Iso3 == "HKG")
                {
                    title = "Total Sales :";
                }
                content = FormatHelper.FormatCurrency(dailyReport.TotalSalesExTax);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            // The tax line needs a value of at least one cent and is never shown for "HKG"
            // branches. Its label is built from the name returned by GetGstName().
            if (Math.Abs(dailyReport.TotalGST) >= 0.01m && printContext.ProfileBranch.Iso3 != "HKG")
            {
                title = "Total " + printContext.SysPrintOptions.GetGstName() + ":";
                content = FormatHelper.FormatCurrency(dailyReport.TotalGST);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalServiceCharge) >= 0.01m)
            {
                // The label comes from the branch's SurchargeName, but the value is
                // TotalServiceCharge. This line is separate from the fixed "Surcharge(+):" line,
                // which prints TotalSurcharge.
                title = printContext.ProfileBranch.SurchargeName + ":";
                content = FormatHelper.FormatCurrency(dailyReport.TotalServiceCharge);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalSpecialCharge) >= 0.01m)
            {
                // The label comes from the payment options' SpecialChargeName followed by "(+):".
                title = printContext.SysPaymentOption.SpecialChargeName + "(+):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalSpecialCharge);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalOtherCharge) >= 0.01m)
            {
                title = printContext.ProfileBranch.OtherChargeName + ":";
                content = FormatHelper.FormatCurrency(dailyReport.TotalOtherCharge);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalPackageCharge) >= 0.01m)
            {
                // The labels for the package charge and the delivery fee come from QuokkaMessage,
                // not from text written here.
                title = QuokkaMessage.GetMessage(QuokkaMessageType.PackageChargeName) + ":";
                content = FormatHelper.FormatCurrency(dailyReport.TotalPackageCharge);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            //外送费
            if (Math.Abs(dailyReport.TotalDeliveryFee) >= 0.01m)
            {
                title = QuokkaMessage.GetMessage(QuokkaMessageType.DeliveryFeeName) + ":";
                content = FormatHelper.FormatCurrency(dailyReport.TotalDeliveryFee);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.Persons) >= 0.01m)
            {
                title = "Total People:";
                // Persons is printed with its default ToString, not as currency.
                content = (dailyReport.Persons).ToString();
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }


            //pph Per Person Hour
            if ((Math.Abs(dailyReport.PPH) >= 0.01m))
            {
                title = "P.P.H.:";

                // P.P.H. shows the DTO's PPH value formatted as currency.
                content = FormatHelper.FormatCurrency(dailyReport.PPH);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            //平均每单
            title = "Average Sales:";
            // Average Sales and Total Transactions always print. TotalBill is printed with its
            // default ToString.
            content = FormatHelper.FormatCurrency(dailyReport.AverageSales);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

            escCommand.OutPutToPrinter(itemline);

            title = "Total Transactions:";
            content = (dailyReport.TotalBill).ToString();
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

            escCommand.OutPutToPrinter(itemline);

            // Wastage prints as currency when it is at least one cent in magnitude.
            if (Math.Abs(dailyReport.WastageAmount) >= 0.01m)
            {
                title = "Wastage Amount:";

                content = FormatHelper.FormatCurrency(dailyReport.WastageAmount);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            // The void lines are never printed for merchants whose id is in hideVoidMerchants,
            // whatever the profile option says.
            if (!QuokkaConstants.hideVoidMerchants.Contains(QuokkaStaticConfig.MerchantId))
            {
                // Quantities use a 0.001 threshold, which matches the three decimal places of
                // "0.###". The amount below uses the usual 0.01 threshold.
                if (printContext.ProfilePrintOption.PrintVoidItemOnDailyReport && Math.Abs(dailyReport.VoidQty) >= 0.001m)
                {
                    title = "Void Qty:";
                    // Math.Abs makes void quantities and amounts print as positive numbers, even
                    // when they are stored as negatives.
                    content = Math.Abs(dailyReport.VoidQty).ToString("0.###");
                    content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                    itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                    escCommand.OutPutToPrinter(itemline);
                }

                if (printContext.ProfilePrintOption.PrintVoidItemOnDailyReport && Math.Abs(dailyReport.VoidAmount) >= 0.01m)
                {
                    title = "Void Amount:";
                    content = FormatHelper.FormatCurrency(Math.Abs(dailyReport.VoidAmount));
                    content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                    itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                    escCommand.OutPutToPrinter(itemline);
                }
            }

            // Prints only when the profile option is on and the request names an operator. A blank
            // OpName hides this count.
            if (printContext.ProfilePrintOption.PrintNonSalesOpenDrawerOnDailyReport && !string.IsNullOrEmpty(reportReq.OpName))
            {
                title = "No Sale Drawer Opens:";
                content = dailyReport.NonSalesOpenDrawerCounter.ToString();
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);
            }

            #endregion total detail

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);


            // The cash activity block needs three things: cash declaration forced in the general
            // profile, a non-empty OpName, and a counted cash total of at least 0.01.
            if (printContext.ProfileGeneral.ForceCashDeclaration && !string.IsNullOrEmpty(reportReq.OpName) && dailyReport.TotalCountCash >= 0.01m)
            {
                itemline = "Cash Activity:";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);

                title = "Expected:";
                // In this layout the Expected, Sign Off Count and Over / Short values use plain
                // decimal ToString, not FormatCurrency. The simple layout formats the same three
                // values as currency.
                content = dailyReport.CashInDrawer.ToString();
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                title = "Sign Off Count:";
                content = dailyReport.TotalCountCash.ToString();
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                title = "Over / Short:";
                // Counted cash minus expected cash. A count of 500 against 480 expected prints 20,
                // and a count of 470 prints −10.
                content = (dailyReport.TotalCountCash - dailyReport.CashInDrawer).ToString();
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            #region add account legder

            // Both account lines print when either value is positive. Zero or negative values on
            // both sides hide the block and its rule.
            if (dailyReport.OnAccountPay > 0 || dailyReport.OnAccountSales > 0)
            {
                title = "On Account Sales:";
                content = FormatHelper.FormatCurrency(dailyReport.OnAccountSales);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                title = "On Account Paid:";
                content = FormatHelper.FormatCurrency(dailyReport.OnAccountPay);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }
            #endregion

            #region pre order

            // Pre-order rows use the 20/4/16 layout and each row is followed by a second line with
            // the rest of its label. The closing rule prints once when either quantity is
            // positive.
            if (dailyReport.PreOrderNotTodayQty > 0 || dailyReport.PreOrderTodayQty > 0)
            {
                if (dailyReport.PreOrderNotTodayQty > 0)
                {
                    // "Pre orders received" is 19 characters, so it fits inside the 20-character
                    // name column.
                    itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                        "Pre orders received", dailyReport.PreOrderNotTodayQty.ToString("0.###"),
                        FormatHelper.FormatCurrency(dailyReport.PreOrderNotTodayAmount));
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);

                    itemline = "not fulfilled";
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);
                }
                if (dailyReport.PreOrderTodayQty > 0)
                {

                    itemline = FormatHelper.PaddingStringFormat("{0,-20}{1,4}{2,16}",
                        "Pre orders fulfilled", dailyReport.PreOrderTodayQty.ToString("0.###"),
                        FormatHelper.FormatCurrency(dailyReport.PreOrderTodayAmount));
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);

                    itemline = "today";
                    itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                    escCommand.OutPutToPrinter(itemline);
                }

                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }
            #endregion

            //报表日期
            itemline = "Report Date:";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // The report period comes from the request's StartTime and EndTime, each written as
            // "dd-MM-yyyy HH:mm:ss" and joined by " - ".
            itemline = reportReq.StartTime.ToString("dd-MM-yyyy HH:mm:ss") + " - " + reportReq.EndTime.ToString("dd-MM-yyyy HH:mm:ss");
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // This line is sent without the indent format step that the other lines go through.
            itemline = "All Sales";
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            if (!string.IsNullOrEmpty(reportReq.OpName))
            {
                itemline = "Operator: " + reportReq.OpName;
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }


            // The printed MachineIDs text is a separate request field from the MachineID that was
            // used to pick the printer.
            if (!string.IsNullOrEmpty(reportReq.MachineIDs))
            {
                itemline = "Machine ID: " + reportReq.MachineIDs;
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            if (printContext.ProfilePrintOption.PrintDateOnDailyReport)
            {
                // The print time comes from DateUtils.LocalTime at the moment the command is
                // built, and this line also skips the indent step.
                itemline = "Print Date: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss");
                escCommand.OutPutToPrinter(itemline);

            }

            // Two blank lines come before the partial cut, which adds space at the end of the
            // paper before it is cut.
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter(" ");

            // This ends the report in the command buffer. Anything written after this call would
            // follow the cut.
            escCommand.AddFeedPaperCutPartial();

            return true;
        }

        /// <summary>
        /// Shorter summary layout. It has no category, item-group, discount or item sections, and
        /// it keeps the payment methods, the main totals, tax, voids, cash declaration and the
        /// footer.
        /// </summary>
        private bool PrintSimpleToPrinter(PrintContext printContext, ref EscCommand escCommand, DaiyReportPrintReq reportReq, DailyReportDTO dailyReport)
        {
            // A null report writes nothing and returns false, just as in the full layout.
            if (dailyReport == null)
            {
                return false;
            }

            int printWidth = 40;
            escCommand.SetBlackFontA();
            //印刷头：公司，分店地址之类的。
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);


            string itemline = "----------------------------------------";

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            //标题
            itemline = "              DAILY REPORT";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);




            // As in the full layout, this holds the amount of a DEPOSIT row and only decides
            // whether the deposit footnote prints.
            decimal giftcardTempTotal = 0;

            // Payment rows here show only the label and the amount. Unlike the full layout,
            // PrintPayBy is not written back onto the DTO rows.
            foreach (DailyReportRecvAcct acct in dailyReport.RecvAcctList)
            {
                string tempPayBy = acct.PayBy;

                if (acct.PayBy.ToUpper().Equals("GIFTCARD") || acct.PayBy.ToUpper().Equals("DEPOSIT"))
                {
                    tempPayBy = "*" + tempPayBy;

                    if (acct.PayBy.ToUpper().Equals("DEPOSIT"))
                    {
                        giftcardTempTotal = acct.Amount;
                    }
                }

                // Two columns of 28 and 12 characters add up to the 40-character width. The label
                // is left-aligned and the amount right-aligned.
                itemline = FormatHelper.PaddingStringFormat("{0,-28}{1,12}",
                               tempPayBy, FormatHelper.FormatCurrency(acct.Amount));
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            //Total Received
            var title = "Total Received:";
            var content = FormatHelper.FormatCurrency(dailyReport.TotalReceive);
            // "Total Received:" is 15 characters, so the gap equals 40 − 15 − amount length, and
            // the amount ends at column 40.
            itemline = FormatHelper.PaddingStringFormat("{0}{1,-" + (printWidth - title.Length - content.Length).ToString() + "}{2}", title, "", content);
            escCommand.OutPutToPrinter(itemline);

            //Total don't include Gift Card payment
            if (Math.Abs(dailyReport.GiftCardPayment) >= 0.01m)
            {
                itemline = "*Total don't include Gift Card payment";
                itemline = FormatHelper.PaddingStringFormat("{0,-40}", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            //Total don't include Deposit payment
            if (Math.Abs(giftcardTempTotal) >= 0.01m)
            {
                itemline = "*Total don't include Deposit payment";
                itemline = FormatHelper.PaddingStringFormat("{0,-40}", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            #region total detail
            //Total Sales
            title = "Total Sales(+):";
            content = FormatHelper.FormatCurrency(dailyReport.TotalSales);
            // From here on the totals use the same padding as the full layout, but with shorter
            // labels and fewer lines.
            itemline = FormatHelper.PaddingStringFormat("{0}{1,-" + (printWidth - title.Length - content.Length).ToString() + "}{2}", title, "", content);
            escCommand.OutPutToPrinter(itemline);

            if (Math.Abs(dailyReport.TotalDiscount) >= 0.01m)
            {
                // This layout labels the discounts "Discount(-):" and "Voucher Discount(-):"
                // instead of the "$ Discount" and "% Discount" labels used in the full report.
                title = "Discount(-):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalDiscount);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }


            if (Math.Abs(dailyReport.VoucherDiscount) >= 0.01m)
            {
                title = "Voucher Discount(-):";
                content = FormatHelper.FormatCurrency(dailyReport.VoucherDiscount);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.RedeemPoints) >= 0.01m)
            {
                title = "Points Redeem(-):";
                // Points are formatted with "f2" rather than as currency. For example, 12.5 prints
                // as "12.50".
                content = dailyReport.RedeemPoints.ToString("f2");
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalRefund) >= 0.01m)
            {
                title = "Total Refund(-):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalRefund);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            // Rounding is negated before printing, just as in the full layout.
            if (Math.Abs(dailyReport.TotalRounding) >= 0.01m)
            {
                title = "Rounding Benefit(+):";
                content = FormatHelper.FormatCurrency(0 - dailyReport.TotalRounding);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalTips) >= 0.01m)
            {
                title = "Total Tips(+):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalTips);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.TotalSurcharge) >= 0.01m)
            {
                title = "Surcharge(+):";
                content = FormatHelper.FormatCurrency(dailyReport.TotalSurcharge);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.ReceivedAccountPayment) >= 0.01m)
            {
                title = "Previous Order Payment(+):";
                content = FormatHelper.FormatCurrency(dailyReport.ReceivedAccountPayment);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.PrePaidOrder) >= 0.01m)
            {
                title = "Pre-paid Order(-):";
                content = FormatHelper.FormatCurrency(dailyReport.PrePaidOrder);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.AccountPaymentSales) >= 0.01m)
            {
                title = "Outstanding Acct Sales(-):";
                content = FormatHelper.FormatCurrency(dailyReport.AccountPaymentSales);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.Deposit) >= 0.01m)
            {
                title = "Deposit(+):";
                content = FormatHelper.FormatCurrency(dailyReport.Deposit);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.GiftcardSales) >= 0.01m)
            {
                title = "Giftcard Sales:";
                content = FormatHelper.FormatCurrency(dailyReport.GiftcardSales);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (Math.Abs(dailyReport.GiftCardPayment) >= 0.01m)
            {
                title = "Giftcard Payment:";
                content = FormatHelper.FormatCurrency(dailyReport.GiftCardPayment);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            //应收金额(=)
            title = "Receivable(=):";
            // Receivable, Received and Balance always print in this layout too.
            content = FormatHelper.FormatCurrency(dailyReport.TotalReceivable);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
            escCommand.OutPutToPrinter(itemline);

            title = "Received(-):";
            content = FormatHelper.FormatCurrency(dailyReport.TotalReceive);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
            escCommand.OutPutToPrinter(itemline);

            title = "Balance(=):";
            content = FormatHelper.FormatCurrency(dailyReport.OutstandingOrder);
            content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
            itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
            escCommand.OutPutToPrinter(itemline);

            // The tax line has the same rule as the full layout: at least one cent, and never for
            // "HKG" branches.
            if (Math.Abs(dailyReport.TotalGST) >= 0.01m && printContext.ProfileBranch.Iso3 != "HKG")
            {
                title = "Total " + printContext.SysPrintOptions.GetGstName() + ":";
                content = FormatHelper.FormatCurrency(dailyReport.TotalGST);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);
            }

            if (!QuokkaConstants.hideVoidMerchants.Contains(QuokkaStaticConfig.MerchantId))
            {
                if (printContext.ProfilePrintOption.PrintVoidItemOnDailyReport && Math.Abs(dailyReport.VoidQty) >= 0.001m)
                {
                    title = "Void Qty:";
                    // "0.##" keeps at most two decimal places here, whereas the full layout uses
                    // three. For example, 2.333 prints as "2.33".
                    content = Math.Abs(dailyReport.VoidQty).ToString("0.##");
                    content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                    itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                    escCommand.OutPutToPrinter(itemline);
                }

                if (printContext.ProfilePrintOption.PrintVoidItemOnDailyReport && Math.Abs(dailyReport.VoidAmount) >= 0.01m)
                {
                    title = "Void Amount:";
                    content = FormatHelper.FormatCurrency(Math.Abs(dailyReport.VoidAmount));
                    content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                    itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                    escCommand.OutPutToPrinter(itemline);
                }
            }

            #endregion total detail

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // IsNullOrWhiteSpace means an OpName made only of spaces hides the cash block in this
            // layout. The full layout uses IsNullOrEmpty for the same check.
            if (printContext.ProfileGeneral.ForceCashDeclaration && !String.IsNullOrWhiteSpace(reportReq.OpName) && dailyReport.TotalCountCash >= 0.01m)
            {
                itemline = "Cash Activity:";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);

                title = "Expected:";
                // The cash declaration values are formatted as currency here, so Over / Short
                // prints like the other amounts.
                content = FormatHelper.FormatCurrency(dailyReport.CashInDrawer);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                title = "Sign Off Count:";
                content = FormatHelper.FormatCurrency(dailyReport.TotalCountCash);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);

                escCommand.OutPutToPrinter(itemline);

                title = "Over / Short:";
                // Over / Short is counted cash minus expected cash. With 300 counted and 320
                // expected, −20 is formatted as currency.
                content = FormatHelper.FormatCurrency(dailyReport.TotalCountCash - dailyReport.CashInDrawer);
                content = FormatHelper.PaddingStringFormat("{0,-" + (printWidth - title.Length - content.Length).ToString() + "}{1}", "", content);
                itemline = FormatHelper.PaddingStringFormat("{0}{1}", title, content);
                escCommand.OutPutToPrinter(itemline);

                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            //报表日期
            itemline = "Report Date:";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = reportReq.StartTime.ToString("dd-MM-yyyy HH:mm:ss") + " - " + reportReq.EndTime.ToString("dd-MM-yyyy HH:mm:ss");
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // Operator and machine lines are skipped for blank or whitespace-only values, which is
            // stricter than the IsNullOrEmpty checks in the other two layouts.
            if (!string.IsNullOrWhiteSpace(reportReq.OpName))
            {
                itemline = "Operator: " + reportReq.OpName;
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }


            if (!string.IsNullOrWhiteSpace(reportReq.MachineIDs))
            {
                itemline = "Machine ID: " + reportReq.MachineIDs;
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            if (printContext.ProfilePrintOption.PrintDateOnDailyReport)
            {
                itemline = "Print Date: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss");
                escCommand.OutPutToPrinter(itemline);
            }
            // The summary ends like the full report: two blank lines, then a partial cut.
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter(" ");

            escCommand.AddFeedPaperCutPartial();

            return true;
        }

        /// <summary>
        /// Prints one line per order, with order number, payment-state marker, order date and sales
        /// amount, followed by a total and the shared footer with a legend for the markers.
        /// </summary>
        private bool PrintJournalToPrinter(PrintContext printContext, ref EscCommand escCommand, DaiyReportPrintReq reportReq, IEnumerable<DailyReportJournalDTO> dailyJournalList)
        {
            // Count() and the loop below each enumerate the sequence. A null or empty list writes
            // nothing and returns false.
            if (dailyJournalList == null || dailyJournalList.Count() == 0)
            {
                return false;
            }

            int printWidth = 40;
            escCommand.SetBlackFontA();
            //印刷头：公司，分店地址之类的。
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);


            string itemline = "----------------------------------------";

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            //标题
            itemline = "             JOURNAL REPORT";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            // The header spacing lines up with the order number, the date and the right-aligned
            // amount in the rows below.
            itemline = "Order No.        Date             Amount";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            decimal totalTemp = 0;
            foreach (DailyReportJournalDTO category in dailyJournalList)
            {
                // Each marker is four characters, so the date starts at the same offset for order
                // numbers of equal length. Paid orders get four spaces.
                string tmpName = "    ";

                if (category.PayState == (int)OrderPaymentStatusEnum.Unpaid)
                {
                    tmpName = " (-)";
                }
                // These are two separate ifs, but one PayState value can match only one of them,
                // so at most one marker is applied.
                if (category.PayState == (int)OrderPaymentStatusEnum.PartialPayment)
                {
                    tmpName = " (*)";
                }

                // The line so far holds the order number, the 4-character marker, two spaces and
                // the date written as "dd/MM/yyyy HH:mm", which is 16 characters.
                itemline = category.OrderNo + tmpName + "  " + category.OrderDate.ToString("dd/MM/yyyy HH:mm");

                var content = FormatHelper.FormatCurrency(category.SalesAmount);

                // The gap after the text is 40 minus the text length minus a fixed 7. A
                // 4-character order number gives 4 + 4 + 2 + 16 = 26 characters, so the blank is
                // padded to 7, and a 7-character amount then ends at column 40. Amounts of other
                // lengths move the right edge.
                itemline = FormatHelper.PaddingStringFormat("{0}{1,-" + (printWidth - itemline.Length - 7).ToString() + "}{2}",
                    itemline, " ", content);
                escCommand.OutPutToPrinter(itemline);

                // The journal total adds up the SalesAmount of every listed order, whatever its
                // payment state.
                totalTemp += category.SalesAmount;
            }

            //Total 
            var content1 = FormatHelper.FormatCurrency(totalTemp);
            // The amount is placed into "Total Sales: {0}", and the whole line is then
            // right-aligned in 40 characters. With an 8-character amount the line is 21 characters
            // long and gets 19 leading spaces.
            itemline = "Total Sales: {0}";
            itemline = FormatHelper.PaddingStringFormat(itemline, content1);
            itemline = FormatHelper.PaddingStringFormat("{0," + printWidth + "}", itemline);

            escCommand.OutPutToPrinter(itemline);



            itemline = "----------------------------------------";

            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            //报表日期
            itemline = "Report Date:";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = reportReq.StartTime.ToString("dd-MM-yyyy HH:mm:ss") + " - " + reportReq.EndTime.ToString("dd-MM-yyyy HH:mm:ss");
            // The divisor here is 20, but (40 − 40) / 20 is still 0, so this line gets the same
            // zero indent as the others.
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 20).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            itemline = "----------------------------------------";
            itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
            escCommand.OutPutToPrinter(itemline);

            if (!string.IsNullOrEmpty(reportReq.OpName))
            {
                itemline = "Operator: " + reportReq.OpName;
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }


            if (!string.IsNullOrEmpty(reportReq.MachineIDs))
            {
                itemline = "Machine ID: " + reportReq.MachineIDs;
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            // In the journal, the print date is followed by its own closing rule, which is printed
            // only when the print-date option is on.
            if (printContext.ProfilePrintOption.PrintDateOnDailyReport)
            {
                itemline = "Print Date: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss");
                escCommand.OutPutToPrinter(itemline);

                itemline = "----------------------------------------";
                itemline = FormatHelper.PaddingStringFormat("{0,-" + ((printWidth - 40) / 2).ToString() + "}{1}", "", itemline);
                escCommand.OutPutToPrinter(itemline);
            }

            // This legend explains the " (*)" and " (-)" markers used on the order rows. It is
            // printed on every journal, followed by two blank lines and a partial cut.
            escCommand.OutPutToPrinter("Note：(*) Partial , (-) Unpaid");
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter(" ");
            escCommand.AddFeedPaperCutPartial();

            return true;
        }
    }
}
