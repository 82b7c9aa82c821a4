/*
 * Turns a kitchen-done print job into job-list tickets on the fixed job-list printer of the
 * machine that raised the job. Print first loads the order named by the job's business number into
 * a shared JobListPrintSourceData. It then keeps only the order items matched by the kitchen-done
 * activity IDs in the job's attachment, and gives each one its done quantity. JobListDataBuilder
 * turns that data into head and item rows. PrintOutPro writes one cut ticket per top-level priced
 * or set item, repeated for each configured copy, and PrintMainItemOne renders each row's
 * quantity, price, descriptions and special order.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade.Print.JobList;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.KdsDone
{
    /// <summary>
    /// 划菜小票打印
    /// </summary>
    public class KdsPrintExecutor : IPrintExecutor
    {
        /// <summary>
        /// Filled by Ninject property injection, so these services are only set on instances
        /// created through the kernel.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }
        [Inject]
        public IHoldService HoldService { get; set; }

        /// <summary>
        /// Printed above and below order notes; its 20 characters match PaperWidth.
        /// </summary>
        private string LineStr = "====================";
        /// <summary>
        /// Used as every description of the menu items created for "----" hold rows, so those rows
        /// print as a hold divider.
        /// </summary>
        private string LineHoldStr = "--------HOLD--------";
        /// <summary>
        /// Characters per line for header padding and description wrapping; several places use a
        /// literal 20 instead, so a width change must update both.
        /// </summary>
        private int PaperWidth = 20;

        #region 注入服务
        [Inject]
        public JobListDataBuilder JobListDataBuilder { get; set; }
        [Inject]
        public IKitchenScreenService KitchenScreenService { get; set; }
        [Inject]
        public IMenuItemService MenuItemService { get; set; }
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }
        [Inject]
        public IIngredientsInfoService IngredientsInfoService { get; set; }
        [Inject]
        public ITableSetService TableSetService { get; set; }
        [Inject]
        public ICourseService CourseService { get; set; }
        [Inject]
        public IKitchenDoneActivityService KitchenDoneActivityService { get; set; }
        #endregion
        /// <summary>
        /// Performs no checks; problems surface later as NoPrintResult values from Print.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        /// <summary>
        /// This job kind needs no work after printing.
        /// </summary>
        public void AfterPrinted(PrintJob printJob)
        {
        }

        /// <summary>
        /// Every early return gives a NoPrintResult with a message and builds no printer commands.
        /// The printer check sits between the two build steps, so item quantities are only
        /// rewritten once a usable printer exists.
        /// </summary>
        public PrintBuildResult Print(PrintContext printContext)
        {
            // Filled in two steps: the head step sets OrderHead and TableSet, and the item step
            // reads OrderHead back, so BuildJobListMainData must run first.
            var printData = new JobListPrintSourceData();
            var headData = BuildJobListMainData(printContext, ref printData);
            if (headData == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.IsNull));
            }
            // A single printer per machine serves the whole job; items are not routed to different
            // printers.
            var printerSetting = printContext.GetMachineFixedJobListPrinter(printContext.PrintJob.MachineID);
            if (printerSetting == null || !printerSetting.IsConfigCompelete())
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.HardWareNotSetted));
            }
            var itemDatas = BuildJobListItemData(printContext, ref printData);
            if (itemDatas == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.IsNull));
            }
            // Chinese support and feed lines come from the context's device, while thermal mode
            // comes from the configured printer.
            var escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printerSetting.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            // Returns false when nothing printable remains, for example when only a hold divider
            // row is left.
            var toPrint = this.PrintOutPro(printContext, escCommand, printerSetting, headData, itemDatas);
            if (toPrint == false)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.IsNull));
            }
            // All tickets and copies are already in escCommand, so the result carries a single
            // output item with count 1.
            return new PrintBuildResult
            {
                PrintJobId = printContext.PrintJob.JobId,
                JobKind = printContext.PrintJob.JobKind
            }.AddItem(printerSetting, escCommand, 1);
        }

        private JobListHeadData BuildJobListMainData(PrintContext printContext, ref JobListPrintSourceData printOrderRoot)
        {
            // The job's business number is used as the order number.
            var orderhead = OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            // Table details are fetched only for table-service bills; other bill kinds leave
            // TableSet unset.
            if (orderhead.BillKind == BillKindEnum.TableService)
            {
                printOrderRoot.TableSet = TableSetService.GetTableSetByTableNo(orderhead.TableNo);
            }

            printOrderRoot.OrderHead = orderhead;
            // A null from the builder makes Print report that there is nothing to print.
            var headData = JobListDataBuilder.BuildHeadData(printOrderRoot);

            if (headData == null)
            {
                return null;
            }
            return headData;
        }

        /// <summary>
        /// Returns null when the order or its items are missing, when the job is not a kitchen-done
        /// job, or when no item matched; otherwise it returns the builder's rows.
        /// </summary>
        private IList<JobListItemData> BuildJobListItemData(PrintContext printContext, ref JobListPrintSourceData printOrderRoot)
        {
            var items = new List<OrderItem>();
            var orderhead = printOrderRoot.OrderHead as OrderHead;

            if (orderhead == null || orderhead.OrderItems == null)
            {
                return null;
            }

            var orderType = orderhead.BillKind;

            List<MenuItem> menuitems;


            // Only kitchen-done jobs collect items; any other job kind leaves the list empty and
            // returns null below.
            if (printContext.PrintJob.JobKind == PrintJobKindEnum.KdsDonePrintJobList)
            {
                // BusinessAttach holds comma-separated activity IDs, and empty entries are
                // dropped, so "12,,15," yields two IDs.
                var kitchenDonees = KitchenDoneActivityService.ListByIds(printContext.PrintJob.BusinessAttach.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                foreach (var item in orderhead.OrderItems)
                {
                    // An order item matches when its IDNo equals an activity ID; if several
                    // activities share that ID, the first one wins.
                    var kitchenDone = kitchenDonees.FirstOrDefault(x => x.ID == item.IDNo);
                    if (kitchenDone != null)
                    {
                        // The order's own item objects are changed in place: the done quantity
                        // replaces Qty, OriginalQty becomes 0 and the print flag is cleared, so
                        // the ticket shows only what was completed.
                        item.PrintFlag = false;
                        item.Qty = kitchenDone.DoneQty;
                        item.OriginalQty = 0;
                        items.Add(item);
                    }
                }
            }


            // With no matches, the menu and category lookups below are skipped entirely.
            if (items.Count() == 0)
            {
                return null;
            }
            // A single lookup fetches all distinct item codes at once.
            menuitems = MenuItemService.ListByItemCodes(items.Select(x => x.ItemCode).Distinct().ToList()).ToList();

            foreach (var item in items)
            {
                var menuitem = menuitems.Where(x => x.ItemCode == item.ItemCode).FirstOrDefault();
                // The else branch runs only when this test fails, so a "----" row with an empty
                // category and a matching menu item takes the category and gets no synthetic
                // entry.
                if (string.IsNullOrEmpty(item.CategoryCode) && menuitem != null)
                {
                    item.CategoryCode = menuitem.CategoryCode;
                }
                else if (item.ItemCode == "----")
                {
                    // ItemGroup "----" is what PrintOutPro uses to recognise hold dividers; a
                    // synthetic entry is added for each hold row.
                    menuitems.Add(new MenuItem { ItemCode = item.ItemCode, Description1 = LineHoldStr, Description2 = LineHoldStr, Description3 = LineHoldStr, Description4 = LineHoldStr, Active = true, ItemGroup = "----" });
                }
            }

            printOrderRoot.MenuItems = menuitems;
            // From here the builder sees only the matched items, not the whole order.
            printOrderRoot.OrderItems = items;
            //非必要的查询
            printOrderRoot.Categories = MenuCategoryService.ListByCategoryCodes(printOrderRoot.OrderItems.Select(x => x.CategoryCode).Distinct().ToList());
            // Ingredients and courses are loaded in full, not filtered to the printed items.
            printOrderRoot.Ingredients = IngredientsInfoService.ListAll(false);
            printOrderRoot.Courses = CourseService.ListAll(false);
            // Passes the bill kind and whether the order is paid after dining.
            return JobListDataBuilder.BuildItemData(printContext, printOrderRoot, orderType, orderhead.PayAfterDinner == true);
        }

        /// <summary>
        /// 构建打印内容
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="escCommand"></param>
        /// <param name="printer"></param>
        /// <param name="jobListHeadData"></param>
        /// <param name="jobListItemDatas"></param>
        /// <returns></returns>
        private bool PrintOutPro(PrintContext printContext, EscCommand escCommand, PrinterDeviceItem printer, JobListHeadData jobListHeadData, IList<JobListItemData> jobListItemDatas)
        {
            // Nothing to print yields false, which Print reports as a null-content result.
            if (jobListItemDatas == null || jobListItemDatas.Count() == 0)
            {
                return false;
            }
            // Counts printable rows: priced items, set items and hold dividers; other rows only
            // print under a parent.
            var items = jobListItemDatas.Where(x => x.Condition == ItemConditionEnum.PRICED_ITEM || x.Condition == ItemConditionEnum.SET_ITEM || x.ItemGroup == "----");
            if (items.Count() == 0)
            {
                return false;
            }
            // A lone hold divider has nothing around it to divide, so no ticket is produced.
            if (items.Count() == 1)
            {
                if (items.Any(x => x.ItemGroup == "----"))
                {
                    return false;
                }
            }

            // Each copy repeats the complete sequence of tickets.
            var jobListCopies = printer.JobListCopies;

            var printOutTableNo = "";

            // The ticket number is cut from fixed positions of BusinessNo, which must be at least
            // 10 characters long.
            if (printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
            {
                // For example, digits "237" at index 7 give 37 and print "037"; "200" gives 0,
                // becomes 100 and prints "100", so "000" never appears.
                int number = Convert.ToInt32(printContext.PrintJob.BusinessNo.Substring(7, 3));
                number = number % 100;
                if (number == 0)
                {
                    number = 100;
                }
                printOutTableNo = number.ToString().PadLeft(3, '0');
            }
            else
            {
                // Otherwise the four characters at index 6 to 9 are printed as they are.
                printOutTableNo = printContext.PrintJob.BusinessNo.Substring(6, 4);
            }

            for (int i = 0; i < jobListCopies; i++)
            {
                // Top-level rows exclude hold dividers, so itemIndex and the printed total count
                // only priced and set rows.
                var items1 = jobListItemDatas.Where(x => x.Condition == ItemConditionEnum.PRICED_ITEM || x.Condition == ItemConditionEnum.SET_ITEM);
                var itemIndex = 0;
                foreach (var parentLevelNode in items1)
                {

                    // The index is incremented before the empty check, so a skipped parent still
                    // uses up its number and the printed "n/total" can jump.
                    itemIndex++;
                    IEnumerable<JobListItemData> itemlist = new List<JobListItemData>();
                    if (parentLevelNode.Condition == ItemConditionEnum.PRICED_ITEM)
                    {
                        // For a priced item, its child rows, excluding nested sets, are ordered by
                        // IDNo.
                        itemlist = jobListItemDatas.Where(x => x.ParentSerialNo == parentLevelNode.SerialNo && x.Condition != ItemConditionEnum.SET_ITEM).OrderBy(x => x.IDNo);
                    }
                    else if (parentLevelNode.Condition == ItemConditionEnum.SET_ITEM)
                    {
                        // For a set, the set row itself is included alongside its non-set
                        // children, all ordered by IDNo.
                        itemlist = jobListItemDatas.Where(x => (x.ParentSerialNo == parentLevelNode.SerialNo && x.Condition != ItemConditionEnum.SET_ITEM) || x.SerialNo == parentLevelNode.SerialNo).OrderBy(x => x.IDNo);
                    }

                    // A parent with no rows to print produces no ticket.
                    if (itemlist.Count() == 0)
                    {
                        continue;
                    }

                    // 小票区域
                    escCommand.AddFeed(escCommand.FirstFeedLines);

                    #region 头部标题
                    // 头部标题
                    if (printContext.ProfilePrintFormat.JobListFontSize == 0)
                    {
                        // JobListFontSize 0 selects font B and any other value font C; font A is
                        // restored before the footer.
                        escCommand.SetBlackFontB();
                    }
                    else
                    {
                        escCommand.SetBlackFontC();
                    }
                    // 堂食/外送 Table 桌号
                    string headerStr = "";
                    string tableStr = "";
                    // OrderKind 0 is dine-in and shows the table number; 1 is labelled according
                    // to the eat-in/take-away profile switch; other kinds fall through to the
                    // phone order types.
                    if (jobListHeadData.OrderKind == 0)
                    {
                        // 堂食
                        headerStr = "Table ";
                        tableStr = jobListHeadData.TableNo;
                    }
                    else if (jobListHeadData.OrderKind == 1)
                    {
                        // 外卖
                        if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                        {
                            if (jobListHeadData.IsDelivery)
                            {
                                headerStr = "Eat In";
                            }
                            else
                            {
                                headerStr = "Take Away";
                            }
                        }
                        else
                        {
                            headerStr = "Quick Sale";
                        }
                    }
                    else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderDelivery)
                    {
                        headerStr = "Delivery";
                    }
                    else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderPickUp)
                    {
                        headerStr = "Pick Up";
                    }
                    else
                    {
                        headerStr = "Take Away";
                    }
                    // Guests are shown when the option is on and Persons is nonzero; with 4
                    // persons and 1 kid the text becomes "[4,1]".
                    if (printContext.ProfilePrintOption.PrintPersonsOnJobList && Math.Abs(jobListHeadData.Persons) >= 1)
                    {
                        var persons = jobListHeadData.Persons.ToString() ?? "";
                        if (jobListHeadData.Kids >= 1)
                        {
                            persons += "," + jobListHeadData.Kids.ToString();
                        }
                        tableStr += "[" + persons + "]";

                    }
                    // The slash is added only when something precedes it, so a header without
                    // table or persons shows just the ticket number.
                    if (!string.IsNullOrEmpty(tableStr))
                    {
                        tableStr += "/";
                    }
                    tableStr += printOutTableNo;
                    String barcodeS;
                    // Right-aligns the table text on a 20-character line: "Table " (6) plus
                    // "12[4]/037" (9) is 15, so 5 spaces of padding give exactly 20 characters; at
                    // 20 or more the two parts are joined with no gap.
                    if (headerStr.Length + tableStr.Length < PaperWidth)
                    {
                        headerStr += Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-" + (PaperWidth - headerStr.Length - tableStr.Length).ToString() + "}", "") + tableStr;
                    }
                    else
                    {
                        headerStr += tableStr;
                    }
                    escCommand.OutPutToPrinter(headerStr);

                    // The parent's quantity is passed down as the divisor for instruction rows.
                    var itemQty = parentLevelNode.Qty;
                    foreach (var item in itemlist)
                    {
                        PrintMainItemOne(printContext, printer, item, itemQty, ref escCommand);
                    }
                    // Order notes are repeated on every ticket, framed by separator lines.
                    if (!string.IsNullOrEmpty(jobListHeadData.Notes))
                    {
                        escCommand.OutPutToPrinter(LineStr);
                        escCommand.OutPutToPrinter("Note:" + jobListHeadData.Notes);
                        escCommand.OutPutToPrinter(LineStr);
                    }
                    escCommand.SetBlackFontA();
                    headerStr = "";
                    //出单人
                    if (printContext.ProfilePrintFormat.JobListTimeFormat == 0)
                    {
                        // JobListTimeFormat 0 prints the date day first; any other value prints it
                        // year first.
                        headerStr = DateTime.Now.ToString("dd/MM/yyyy HH:mm") + " #" + printOutTableNo + " " + jobListHeadData.ServicePerson;
                    }
                    else
                    {
                        headerStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " #" + printOutTableNo + " " + jobListHeadData.ServicePerson;
                    }
                    //当前序号/总数
                    string seatNumber = itemIndex.ToString() + "/" + items1.Count().ToString();
                    // The alignment width is 20 minus half the header length; a 30-character
                    // header gives width 5, shorter than the text, so no padding is added and the
                    // "n/total" follows after two spaces.
                    barcodeS = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-" + (20 - headerStr.Length / 2).ToString() + "}  {1}", headerStr, seatNumber);
                    string tempText = barcodeS;
                    escCommand.OutPutToPrinter(tempText);

                    // A feed and partial cut end each ticket, so every parent item tears off
                    // separately.
                    escCommand.AddFeed(escCommand.FeedLines);
                    escCommand.AddFeedPaperCutPartial();
                    #endregion
                }
            }
            // Returns true even when every parent was skipped, in which case escCommand contains
            // no tickets.
            return true;
        }

        /// <summary>
        /// Prints one row: a quantity and price line, the wrapped description, an optional second
        /// description and the special order; copies is the parent's quantity.
        /// </summary>
        private void PrintMainItemOne(PrintContext printContext, PrinterDeviceItem printer, JobListItemData jobListItemData, decimal copies, ref EscCommand escCommand)
        {

            string tempText2 = "";
            string tmpDescription;
            int i;
            // Special-order text is chunked at 40 characters, twice the paper width.
            int charLength = 40;

            // Description levels are configured per printer number; the second level is stored one
            // higher than the level it selects, and 0 disables it.
            var printLevel = printContext.ProfilePrinter.GetJobListDescription(printer.PrinterNo);
            var printLevel2 = printContext.ProfilePrinter.GetSecondJobListDescription(printer.PrinterNo);

            string currDescription = jobListItemData.GetPrintDescription(printLevel, true);
            string currDescription2 = "";
            // For example, with printLevel 1 and printLevel2 3, level 2 is used; with printLevel2
            // 2 it would repeat level 1, so it is skipped.
            if (printLevel2 > 0 && printLevel != printLevel2 - 1)
            {
                currDescription2 = jobListItemData.GetPrintDescription(printLevel2 - 1, true);
            }

            tmpDescription = currDescription;
            if (!string.IsNullOrEmpty(jobListItemData.SeatNumber))
            {
                var currDescription_20 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.Substring(tmpDescription, 0, PaperWidth);
                // Seat spacing is (20 minus the first slice length) mod 3: a 15-character slice
                // gives 2 spaces, and a full 20-character slice gives none, so the seat number is
                // joined directly.
                var skncount = PaperWidth - currDescription_20.Length;
                skncount = skncount % 3;
                tmpDescription += Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-" + skncount.ToString() + "}", "") + jobListItemData.SeatNumber;
            }

            var tempQty = jobListItemData.Qty;
            // Regular rows always show their quantity with up to three decimals, for example 2.5
            // gives "2.5 X".
            if (!jobListItemData.Instruction)
            {
                // 打印菜品数量，如果是套餐这打印的是套餐数量
                tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0} X", tempQty.ToString("0.###"));
            }
            else
            {
                //set
                if (printContext.ProfilePrintOption.PrintCopiesQtyOnJobList)
                {
                    // With the copies option on, instruction quantities are shown per parent, so 6
                    // under a parent of 3 prints "2 X".
                    tempQty = jobListItemData.Qty / copies;
                }
                // The 0/±1 test uses the raw Qty, not the divided value, so a Qty of 3 under a
                // parent of 3 still prints "1 X".
                if (Math.Abs(jobListItemData.Qty) != 0 && Math.Abs(jobListItemData.Qty) != 1)
                {
                    tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0} X", tempQty.ToString("0.###"));
                }
            }

            // Shows the discounted unit price, Price × (1 − DiscountRate/100), so 12.00 at 25
            // gives 9.00; it is not multiplied by the quantity.
            if (printContext.ProfilePrintOption.PrintPriceOnJobList && Math.Abs(jobListItemData.Qty) > 0 && Math.Abs(jobListItemData.Price) > 0)
            {
                tempText2 += Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(" {0}", Ralvario.Infrastructure.Common.Utilities.FormatHelper.FormatCurrency(jobListItemData.Price * (1 - (jobListItemData.DiscountRate / 100))));
            }





            // The line is sent even when empty, for example for an instruction row with quantity
            // 1.
            escCommand.OutPutToPrinter(tempText2);

            string lines = tmpDescription;
            // The description is wrapped into slices padded to 20 characters; j starts at the
            // first slice's length and then advances by 20.
            var firstLine = Ralvario.Infrastructure.Common.Utilities.FormatHelper.Substring(lines, 0, PaperWidth);
            var j = firstLine.Length;
            tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-" + 20.ToString() + "}", firstLine);
            escCommand.OutPutToPrinter(tempText2);

            while (lines.Length > j)
            {
                var currDescription_20 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.Substring(lines, j, PaperWidth);
                tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-" + 20.ToString() + "}", currDescription_20);
                j += 20;
                escCommand.OutPutToPrinter(tempText2);
            }

            i = 0;
            // The second description prints only when it is non-empty and differs from the first;
            // it wraps from position 0 in the same way.
            if (currDescription != currDescription2 && !string.IsNullOrEmpty(currDescription2))
            {
                lines = currDescription2;
                while (lines.Length > i)
                {
                    var currDescription_20 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.Substring(lines, i, PaperWidth);
                    tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0}", currDescription_20);
                    tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-20}", tempText2);
                    i += PaperWidth;
                    escCommand.OutPutToPrinter(tempText2);
                }
            }
            //最后打印餐厅的特殊订单
            if (!string.IsNullOrEmpty(jobListItemData.SpecialOrder))
            {
                // The special order prints last in 40-character chunks: the small-font option
                // indents by 4 and pads to 40, otherwise it indents by 2 and pads to 20, so a
                // chunk can run past the 20-character width.
                i = 0;
                lines = jobListItemData.SpecialOrder;
                while (lines != null && lines.Length > i)
                {
                    var currDescription_20 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.Substring(lines, i, charLength);
                    i += charLength;
                    if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                    {
                        tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("    {0}", currDescription_20);
                        tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-40}", tempText2);
                    }
                    else
                    {
                        tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("  {0}", currDescription_20);
                        tempText2 = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat("{0,-20}", tempText2);
                    }
                    escCommand.OutPutToPrinter(tempText2);
                }
            }
        }
    }
}
