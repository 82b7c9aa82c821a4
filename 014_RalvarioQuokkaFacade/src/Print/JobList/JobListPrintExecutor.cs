/*
 * Turns one order into ESC command streams for kitchen job lists, then marks the printed items
 * afterwards. Print loads the order head and walks the device's printer items. For each one it
 * picks a format code and decides whether items and instructions are consolidated. It rebuilds
 * item data only when those choices change, then hands everything to PrintOutPro, which writes
 * label, per-item or classic ticket layouts and collects printed IDNos. AfterPrinted routes a
 * comma list of IDNos to a service chosen by job kind. The Category field carries state between
 * PrintMainItem calls and is reset for each copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Facade.Print.JobList
{
    using Newtonsoft.Json;

    public class JobListPrintExecutor : IPrintExecutor
    {
        /// <summary>
        /// Ninject fills these properties after construction. They are still null inside a
        /// constructor, and in any instance created with new instead of through the kernel.
        /// </summary>
        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        /// <summary>
        /// Queried in BuildJobListItemData with the distinct category codes left after
        /// consolidation, so merged rows still find their category.
        /// </summary>
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        /// <summary>
        /// Its full ListAll(false) result is attached to the source data before JobListDataBuilder
        /// builds item rows.
        /// </summary>
        [Inject]
        public IIngredientsInfoService IngredientsInfoService { get; set; }

        /// <summary>
        /// Loads the order head by the job's BusinessNo. AfterPrinted also calls it to flag
        /// ordinary and course items as printed.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public IHoldService HoldService { get; set; }

        /// <summary>
        /// Only consulted for bar bills, whose table set is attached to the source data before the
        /// head is built.
        /// </summary>
        [Inject]
        public ITableSetService TableSetService { get; set; }

        /// <summary>
        /// Turns the gathered source data into the head and item rows that every print helper below
        /// reads.
        /// </summary>
        [Inject]
        public JobListDataBuilder JobListDataBuilder { get; set; }

        /// <summary>
        /// Its full ListAll(false) result is attached so item rows can carry course code, index and
        /// descriptions.
        /// </summary>
        [Inject]
        public ICourseService CourseService { get; set; }

        /// <summary>
        /// Only used by AfterPrinted for jobs of kind KdsDonePrintJobList.
        /// </summary>
        [Inject]
        public IKitchenScreenService KitchenScreenService { get; set; }

        /// <summary>
        /// Looked up once per printed ticket when PrintOnlineNoOnJobList is on; a null result
        /// prints nothing.
        /// </summary>
        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService { get; set; }

        #region Validate

        /// <summary>
        /// No check is done here. A missing head, missing items or a missing fixed printer are
        /// reported by Print as no-print results instead.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        #endregion

        #region AfterPrinted

        public void AfterPrinted(PrintJob printJob)
        {
            // A non-empty JobListResultAttach wins over the BusinessAttach that selected the
            // items. Either one is a comma list of IDNos in the same shape as the ",12,15" string
            // PrintOutPro builds.
            var businessAttach = string.IsNullOrEmpty(printJob.JobListResultAttach) ? printJob.BusinessAttach : printJob.JobListResultAttach; ;

            // KDS recall jobs update the kitchen screen's record and skip the order service
            // completely.
            if (printJob.JobKind == PrintJobKindEnum.KdsDonePrintJobList)
            {
                KitchenScreenService.UpdateOrderItemPrinted(printJob.BusinessNo, businessAttach);
                return;
            }

            // Course jobs use a separate update call. BuildJobListItemData likewise filters course
            // jobs on CoursePrintFlag and other jobs on PrintFlag.
            if (printJob.JobKind == PrintJobKindEnum.CourseJobList)
            {
                OrderService.UpdateCourseOrderItemPrinted(printJob.BusinessNo, businessAttach);
                return;
            }
            
            // Every other job kind marks the listed items through the ordinary order update.
            OrderService.UpdateOrderItemPrinted(printJob.BusinessNo, businessAttach);
        }

        #endregion

        #region Print

        /// <summary>
        /// Builds head data once, then loops over printer items, producing at most one result item
        /// per printer. It returns a no-print Data_11 result when the head is missing or when no
        /// printer produced output. The source data is passed by ref, so each item rebuild
        /// overwrites the menu items, categories and item lists stored on it.
        /// </summary>
        public PrintBuildResult Print(PrintContext printContext)
        {
            JobListPrintSourceData printOrderRoot = new JobListPrintSourceData();
            // A null head stops the whole job before any printer is looked at.
            JobListHeadData jobListHeadData = BuildJobListMainData(printContext, ref printOrderRoot);
            if (jobListHeadData == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Data_11));
            }

            // Item rows are cached across printers and rebuilt only when the consolidation flags
            // differ from the previous printer's. A null value, meaning no items, is retried for
            // every printer.
            IList<JobListItemData> allJobListItemDatas = null;

            // These hold the flags used for the cached rows, so the comparison at the rebuild
            // check can tell when a rebuild is needed.
            bool needConsolidate = false;
            bool needConsolidateInstructionItem = false;
            // When a fixed job-list printer exists for the job's machine, every result item is
            // sent to it instead of the device's own printer item. The content is still filtered
            // by that printer item's number.
            var machineFixedJobListPrinter = printContext.GetMachineFixedJobListPrinter(printContext.PrintJob.MachineID);

            #region 遍历打印机设备项，准备生成数据

            List<PrintBuildResultItem> printBuildResultItems = new List<PrintBuildResultItem>();

            foreach (var printer in printContext.PrinterDevice.PrinterItems)
            {
                // Printer items whose configuration is incomplete produce nothing and do not
                // affect the cached rows.
                if (printer.IsConfigCompelete() == false)
                    continue;

                // @打印机设备中配置的格式
                int JobListFormat;

                #region 准备打印格式、分类

                // The fixed printer is looked up once before the loop. So a missing one makes this
                // return fire on the first complete printer, before any result item has been
                // added.
                if (printContext.PrintJob.JobKind == PrintJobKindEnum.KdsDonePrintJobList)
                {
                    if (machineFixedJobListPrinter == null)
                        return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Print_45));

                    JobListFormat = 13; //厨房召回类型的工单（样式和打单一样，只是打印机不同、而且只打印指定机台的商品数据）
                }
                else if (printContext.ProfilePrintFormat.JobListRelateFormat == 0)
                {
                    JobListFormat = printContext.ProfilePrinter.GetJobListFormat(printer.PrinterNo);
                }
                else
                {
                    // Table service and quick sale orders have their own formats. Every other
                    // order kind falls through to the phone order format.
                    if (jobListHeadData.OrderKind == (int)BillKindEnum.TableService)
                    {
                        JobListFormat = printContext.ProfilePrintFormat.TableServiceJobListFormat;
                    }
                    else if (jobListHeadData.OrderKind == (int)BillKindEnum.QuickSale)
                    {
                        JobListFormat = printContext.ProfilePrintFormat.QuickServiceJobListFormat;
                    }
                    else
                    {
                        JobListFormat = printContext.ProfilePrintFormat.PhoneOrderJobListFormat;
                    }
                }

                #endregion

                #region 准备items是否需要合并

                // Item consolidation rule: formats 11, 12, 15, 17, 18 and 19 never consolidate.
                // With the per-docket option set, only formats 0 and 1 consolidate; without it,
                // every other format does. For example, format 3 with the option set gives false,
                // and format 1 gives true.
                bool needConsolidateItem = false;
                bool needConsolidateIns = false;
                if (printContext.ProfilePrintOption.PrintConsolidatedItemsOnJobList)
                {
                    if (JobListFormat == 11 || JobListFormat == 12 || JobListFormat == 15 || JobListFormat == 17 || JobListFormat == 18 || JobListFormat == 19) //原有的
                    {
                        needConsolidateItem = false;
                    }
                    else
                    {
                        if (printContext.ProfilePrintOption.NotConsolidateForEachItemOnDifferentDockect)
                        {
                            //T:厨房单，项目合并打印
                            //T:吧台单，项目合并打印
                            if (JobListFormat != 0 && JobListFormat != 1)
                            {
                                //还是不合
                                needConsolidateItem = false;
                            }
                            else
                            {
                                //合并
                                needConsolidateItem = true;
                            }
                        }
                        else
                        {
                            needConsolidateItem = true;
                        }
                    }

                }
                else
                    needConsolidateItem = false;

                //打印指引项合并
                if (printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnJobList)
                {
                    if (JobListFormat == 11 || JobListFormat == 12 || JobListFormat == 15 || JobListFormat == 17 || JobListFormat == 18 || JobListFormat == 19) //原有的
                    {
                        needConsolidateItem = false;
                    }
                    else
                    {
                        // With the per-docket option on, only formats 0 and 1 merge instructions.
                        // For example, format 5 keeps each instruction line separate.
                        if (printContext.ProfilePrintOption.NotConsolidateForEachInsOnDifferentDockect)
                        {
                            //T:厨房单，指引合并打印
                            //T:吧台单，指引合并打印
                            if (JobListFormat != 0 && JobListFormat != 1)
                            {
                                //还是不合
                                needConsolidateIns = false;
                            }
                            else
                            {
                                //合并
                                needConsolidateIns = true;
                            }
                        }
                        else
                        {
                            // Without the per-docket option, instruction consolidation is on for
                            // every format not listed above.
                            needConsolidateIns = true;
                        }
                    }

                }
                else
                    needConsolidateIns = false;

                // Example: printer A uses format 0 (consolidate), B uses format 11 (no
                // consolidation), C uses format 0 again. Rows are built for A, rebuilt for B, and
                // rebuilt again for C, because C's flags differ from B's.
                if (allJobListItemDatas == null || needConsolidateItem != needConsolidate || needConsolidateIns != needConsolidateInstructionItem)
                {
                    allJobListItemDatas = BuildJobListItemData(printContext, needConsolidateItem, needConsolidateIns, ref printOrderRoot);
                }

                // These record the flags just used, so the next printer compares against them
                // rather than against the first printer's.
                needConsolidate = needConsolidateItem;
                needConsolidateInstructionItem = needConsolidateIns;

                #endregion

                // Null means the order had no printable items after filtering. The printer is
                // skipped without an error.
                if (allJobListItemDatas != null)
                {
                    // Each printer gets a fresh command stream, built from device-wide Chinese
                    // support and feed settings plus this printer's thermal flag.
                    EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese,
                        printer.Thermal,
                        printContext.PrinterDevice.FeedLinesBeforePringJob,
                        printContext.PrinterDevice.FeedLinesBeforeCut);
                    escCommand.JobListFormat = JobListFormat;

                    // PrintOutPro appends ",IDNo" for every item line it writes, so the string
                    // starts with a comma and can repeat an IDNo once per copy, label or ticket.
                    string businessAttach = string.Empty;
                    // False means nothing in the rows was routed to this printer, or only hold
                    // rows were. No result item is added then.
                    if (PrintOutPro(printContext, escCommand, printer, jobListHeadData, allJobListItemDatas, JobListFormat, ref businessAttach))
                    {
                        if (machineFixedJobListPrinter != null)
                        {
                            // Copies is 1 because PrintOutPro has already written JobListCopies
                            // copies into the command stream.
                            printBuildResultItems.Add(new PrintBuildResultItem
                            {
                                Copies = 1,
                                Printer = machineFixedJobListPrinter,
                                Command = escCommand,
                                PrintJobListBusinessAttach = businessAttach,
                            });
                        }
                        else
                        {
                            printBuildResultItems.Add(new PrintBuildResultItem
                            {
                                Copies = 1,
                                Printer = printer,
                                Command = escCommand,
                                PrintJobListBusinessAttach = businessAttach,
                            });
                        }
                    }
                }
            }

            #endregion

            // Reached when every printer was skipped or returned false. The whole job is then
            // reported as having nothing to print.
            if (printBuildResultItems.Count() == 0)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Data_11));
            }

            // Result items keep the printer order of the device's PrinterItems.
            return new PrintBuildResult
            {
                PrintJobId = printContext.PrintJob.JobId,
                JobKind = printContext.PrintJob.JobKind,
                Items = printBuildResultItems,
            };
        }

        #endregion

        #region BuildData - for orderlist/black/custactionlabel/lableticketroll/customactionlabel

        /// <summary>
        /// Loads the order by the job's BusinessNo and stores it on the source data. It returns
        /// whatever JobListDataBuilder builds from it, so null from the builder means no print.
        /// </summary>
        private JobListHeadData BuildJobListMainData(PrintContext printContext, ref JobListPrintSourceData printOrderRoot)
        {
            var orderHead = OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            AbstractOrderHead orderHeadData = orderHead;
            // Only bar bills get their table set loaded. For other bill kinds TableSet stays as it
            // was on the source data.
            if (orderHead.BillKind == BillKindEnum.Bill_Bar)
            {
                printOrderRoot.TableSet = TableSetService.GetTableSetByTableNo(orderHead.TableNo);
            }

            printOrderRoot.OrderHead = orderHeadData;
            JobListHeadData jobListHeadData = JobListDataBuilder.BuildHeadData(printOrderRoot);
            if (jobListHeadData == null) return null;

            return jobListHeadData;
        }

        /// <summary>
        /// Filters, enriches and optionally consolidates the order's items, then builds print rows.
        /// Null means nothing to print: a head that is not a concrete OrderHead, no item list, or
        /// an empty list after filtering. Called again for each change of consolidation flags, it
        /// overwrites MenuItems, OrderItems, Categories, Ingredients and Courses on the shared
        /// source data.
        /// </summary>
        private IList<JobListItemData> BuildJobListItemData(PrintContext printContext, bool needConsolidate, bool needConsolidateInstructionItem, ref JobListPrintSourceData printOrderRoot)
        {
            IList<OrderItem> allOrderItems = new List<OrderItem>();

            // Only concrete OrderHead instances carry OrderItems. Any other AbstractOrderHead
            // gives null here, which Print treats as "no items for this printer".
            if (printOrderRoot.OrderHead is OrderHead == false || ((OrderHead)printOrderRoot.OrderHead).OrderItems == null)
            {
                return null;
            }

            OrderHead orderHead = (OrderHead)printOrderRoot.OrderHead;
            BillKindEnum orderType = orderHead.BillKind;
            IList<OrderItem> orderItems = orderHead.OrderItems.MapperList<OrderItem, OrderItem>();

            if (!printContext.ProfilePrintOption.PrintZeroQtyItemsOnJobList)
            {
                // Keeps only lines whose quantity changed since the original by at least 0.01,
                // plus hold rows with item code "----". For example, Qty 3 with OriginalQty 2 is
                // kept, and Qty 2 with OriginalQty 2 is dropped.
                orderItems = orderItems.Where(x => Math.Abs(x.Qty - x.OriginalQty) >= 0.01M || x.ItemCode == "----").ToList();
            }

            if (printContext.ProfilePrintOption.DoNotPrintVoidItemsOnJobList)
            {
                // Drops void lines and any line whose Qty minus OriginalQty is below 0.01. For
                // example, Qty 1 with OriginalQty 2 gives -1 and is dropped.
                orderItems = orderItems.Where(x => !x.VoidFlag && (x.Qty - x.OriginalQty) >= 0.01M).ToList();
            }

            // PrintAll jobs skip both the already-printed filter and the BusinessAttach ID filter,
            // so every remaining line is printed.
            if (!printContext.PrintJob.PrintAll)
            {
                if (printContext.ProfilePrintOption.AutoPrintJobList)
                {
                    //课程打印也记录了PrintFlag，所以需要分开判断
                    if (printContext.PrintJob.JobKind == PrintJobKindEnum.CourseJobList)
                    {
                        // Reprints skip this filter, so lines already flagged as printed come out
                        // again.
                        if (!printContext.PrintJob.IsReprint)
                        {
                            //课程单打印，排除掉已打印过的商品
                            orderItems = orderItems.Where(x => !x.CoursePrintFlag).ToList();
                        }
                    }
                    else
                    {
                        if (!printContext.PrintJob.IsReprint)
                        {
                            //工单打印，排除掉已打印过的商品
                            orderItems = orderItems.Where(x => !x.PrintFlag).ToList();
                        }
                    }
                }

                var autoPrintOrderItems = printContext.PrintJob.BusinessAttach;
                if (!string.IsNullOrEmpty(autoPrintOrderItems))
                {
                    List<string> idArray = autoPrintOrderItems.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    orderItems = orderItems.Where(x => idArray.Contains(x.IDNo.ToString())).ToList();
                }
            }

            // No lines left after filtering is reported as null rather than as an empty list.
            if (orderItems.Count() == 0)
            {
                return null;
            }

            #region 补充商品种类

            //2022-09-30发现问题：merged item后，才在注入menu，之前有个排序的地方依赖了menu，因此这里优先注入menu
            var allMenuItems = MenuItemService.ListByItemCodes(orderItems.Select(x => x.ItemCode).Distinct().ToList()).ToList();

            // Lines without a category code take it from the matching menu item. Each hold row
            // adds its own placeholder menu entry with the hold banner as every description, so
            // several hold rows give several identical entries.
            foreach (var item in orderItems)
            {
                var me = allMenuItems.Where(x => x.ItemCode == item.ItemCode).FirstOrDefault();

                // The if/else order matters: a hold row with an empty category and a real menu
                // match gets the category and no placeholder.
                if (string.IsNullOrEmpty(item.CategoryCode) && me != null)
                {
                    item.CategoryCode = me.CategoryCode;
                }
                else if (item.ItemCode == "----")
                {
                    allMenuItems.Add(new MenuItem
                    {
                        ItemCode = item.ItemCode,
                        Description1 = LineHoldStr,
                        Description2 = LineHoldStr,
                        Description3 = LineHoldStr,
                        Description4 = LineHoldStr,
                        Active = true,
                        ItemGroup = "----"
                    });
                }
            }
            // Menu items, placeholders included, are stored before consolidation because
            // consolidation and the item builder read them from the source data.
            printOrderRoot.MenuItems = allMenuItems;

            // Instruction lines are merged together with their parent before plain items are
            // merged. Both merges receive PrintPriceOnJobList.
            if (needConsolidateInstructionItem)
            {
                //在合并前，先把指引商品带着父商品合并在一起
                var consolidation = new OrderItemConsolide();
                orderItems = consolidation.ConsolideSameInstructionItem(orderItems, printContext.ProfilePrintOption.PrintPriceOnJobList);
            }

            //合并前是可以知道菜名的
            if (needConsolidate)
            {
                var consolidation = new OrderItemConsolide();
                // Runs after the instruction merge, on its output.
                orderItems = consolidation.ConsolideSameItem(orderItems, printContext.ProfilePrintOption.PrintPriceOnJobList);
            }

            // The consolidated lines are copied into a fresh list before being stored on the
            // source data.
            foreach (var item in orderItems)
                allOrderItems.Add(item);

            //合并后打印中需要 Category
            printOrderRoot.OrderItems = allOrderItems;
            // Categories are looked up from the codes that survive consolidation. These include
            // codes filled in from the menu above.
            printOrderRoot.Categories = MenuCategoryService.ListByCategoryCodes(printOrderRoot.OrderItems.Select(x => x.CategoryCode).Distinct().ToList()).ToList();
            // Ingredients and courses are reloaded on every rebuild, not cached between printers.
            printOrderRoot.Ingredients = IngredientsInfoService.ListAll(false);
            printOrderRoot.Courses = CourseService.ListAll(false);
            #endregion

            // The builder receives the filtered source data, the bill kind and whether
            // PayAfterDinner is true.
            IList<JobListItemData> jobListItemDatas = JobListDataBuilder.BuildItemData(printContext, printOrderRoot, orderType, orderHead.PayAfterDinner == true);

            // Optional: lines ordered more than once are broken into one-unit rows before
            // printing.
            if (printContext.ProfilePrintOption.SeparatePrintForMergedItems)
            {
                jobListItemDatas = SplitItems(jobListItemDatas);
            }

            // Rows with zero quantity are dropped, except hold rows, which keep their "----"
            // group.
            return jobListItemDatas.Where(x => x.Qty != 0 || x.ItemGroup == "----").ToList();
        }

        /// <summary>
        /// Breaks every main row (Condition 0 or SET_ITEM) with Qty above 1 into one-unit rows,
        /// each followed by its share of child rows. Output order is: untouched children, then main
        /// rows with Qty up to 1, then the split rows. Later steps reorder by IDNo, CourseIndex or
        /// Category. A null input comes straight back as null.
        /// </summary>
        private IList<JobListItemData> SplitItems(IList<JobListItemData> jobListItemDatas)
        {
            // Only main rows with Qty above 1 are split. If none qualify, the original list is
            // returned unchanged.
            var needSplitItems = jobListItemDatas?.Where(item => (item.Condition == 0 || item.Condition == ItemConditionEnum.SET_ITEM) && item.Qty > 1).ToList();
            if (needSplitItems == null || !needSplitItems.Any())
            {
                return jobListItemDatas;
            }
            var splitItems = new List<JobListItemData>();
            var needSplitSerialNos = new HashSet<string>(needSplitItems.Select(x => x.SerialNo));
            // Children of unsplit parents pass through as they are. Children of split parents are
            // rebuilt per unit further down.
            var otherItems = jobListItemDatas?.Where(item => !needSplitSerialNos.Contains(item.ParentSerialNo) && item.Condition != 0 && item.Condition != ItemConditionEnum.SET_ITEM).ToList();
            if (otherItems != null && otherItems.Any())
            {

                splitItems.AddRange(otherItems);
            }

            var allQtyItems = jobListItemDatas?.Where(item => (item.Condition == 0 || item.Condition == ItemConditionEnum.SET_ITEM) && item.Qty <= 1).ToList();
            if (allQtyItems != null && allQtyItems.Any())
            {

                splitItems.AddRange(allQtyItems);
            }

            foreach (var item in needSplitItems)
            {
                // Produces one row per unit, plus one for a fraction. For Qty 2.5: i=0 gives 1
                // (S-0), i=1 gives 1 (S-1), i=2 gives 0.5 (S-2), then the loop stops. For Qty 3,
                // i=3 leaves 0 and is skipped.
                for (int i = 0; i <= item.Qty; i++)
                {
                    var splitItemData = MapToJobListItemData(item);
                    if (0 < (item.Qty - i) && (item.Qty - i) < 1)
                    {
                        splitItemData.Qty = item.Qty - i;
                    }
                    else if ((item.Qty - i) != 0)
                    {
                        splitItemData.Qty = 1;
                    }
                    else
                    {
                        continue;
                    }
                    // Each piece gets a "-i" suffix on both SerialNo and ParentSerialNo, so child
                    // rows can point at exactly one piece.
                    splitItemData.SerialNo = item.SerialNo + "-" + i;
                    splitItemData.ParentSerialNo = item.ParentSerialNo + "-" + i;
                    splitItems.Add(splitItemData);
                    // Children are found by the parent's original SerialNo. That is why the split
                    // piece's new serial is assigned to them separately below.
                    var childrenItems = jobListItemDatas ?.Where(insItem => insItem.ParentSerialNo == item.SerialNo && insItem.Condition != 0 && insItem.Condition != ItemConditionEnum.SET_ITEM);
                    if (childrenItems != null && childrenItems.Any())
                    {
                        //将子项下面的相同商品合并（以最小粒度的数量合并）
                        var groupedInsItems = childrenItems.GroupBy(job => job.ItemCode).ToDictionary(group => group.Key, group => group.ToList());
    
                        foreach (var group in groupedInsItems)
                        {
                            var itemCode = group.Key;
                            var items = group.Value;

                            JobListItemData jobListItemData = items[0];
                            // Per-unit child quantity is rounded to 2 places. For example, two "X"
                            // children of 3 each under a parent of Qty 3 give 6 / 3 = 2.
                            var singleQty = Math.Round(items.Sum(m => m.Qty) / item.Qty, 2);
                            if (singleQty <= 1)
                            {
                                var itemData = MapToJobListItemData(jobListItemData);
                                itemData.Qty = singleQty;
                                itemData.ParentSerialNo = splitItemData.SerialNo;
                                itemData.SerialNo = itemData.SerialNo +"-"+ i;
                                splitItems.Add(itemData);
                            }
                            else
                            {
                                // Same unit splitting as the parent. With singleQty 2, j=0 and j=1
                                // give 1 each and j=2 is skipped. The suffix is built by string
                                // concatenation, so i=1, j=0 gives "-10".
                                for(int j = 0; j <= singleQty; j++)
                                {
                                    var itemData = MapToJobListItemData(jobListItemData);
                                    if (0 < (singleQty - j) && (singleQty - j) < 1)
                                    {
                                        itemData.Qty = singleQty - j;
                                    }
                                    else if ((singleQty - j) != 0)
                                    {
                                        itemData.Qty = 1;
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    itemData.ParentSerialNo = splitItemData.SerialNo;
                                    itemData.SerialNo = itemData.SerialNo + "-" + i+j;
                                    splitItems.Add(itemData);
                                }
                            }
                        }
                    }
                }
            }
            // Split rows are new objects from MapToJobListItemData. The input rows of split
            // parents and their children are not in the result.
            return splitItems;
        }


        /// <summary>
        /// Builds a new row from the listed properties only. Any property not listed here, such as
        /// Cost, which format 24 reads, keeps its default on the new row.
        /// </summary>
        private JobListItemData MapToJobListItemData(JobListItemData item)
        {
            return new JobListItemData
            {
                Qty = item.Qty,
                Category = item.Category,
                Category1 = item.Category1,
                Description1 = item.Description1,
                Description2 = item.Description2,
                Description3 = item.Description3,
                Description4 = item.Description4,
                VoidReason = item.VoidReason,
                VoidFlag = item.VoidFlag,
                SpecialOrder = item.SpecialOrder,
                SeatNumber = item.SeatNumber,
                Ingredients = item.Ingredients,
                ItemGroup = item.ItemGroup,
                IDNo = item.IDNo,
                ParentSerialNo = item.ParentSerialNo,
                SerialNo = item.SerialNo,
                JobListColor = item.JobListColor,
                Instruction = item.Instruction,
                Price = item.Price,
                DiscountRate = item.DiscountRate,
                PrinterNumber = item.PrinterNumber,
                SubDescription = item.SubDescription,
                SubDescriptionSwap = item.SubDescriptionSwap,
                Condition = item.Condition,
                ConditionStr = item.ConditionStr,
                CourseCode = item.CourseCode,
                CourseDescription1 = item.CourseDescription1,
                CourseDescription2 = item.CourseDescription2,
                CourseIndex = item.CourseIndex,
                Scalable = item.Scalable,
                ManuallyEnterWeight = item.ManuallyEnterWeight,
                Barcode = item.Barcode,
                ItemCode = item.ItemCode,
            };

        }

        #endregion

        #region Print - units

        /// <summary>
        /// Writes every copy of one printer's ticket into escCommand and collects printed IDNos in
        /// businessAttach. It returns false only for the three early checks. Once they pass it
        /// returns true, even if a later branch writes nothing. Formats 11, 12, 15, 17 to 24 are
        /// labels, 13 is one ticket per item, and any other value uses the classic layout.
        /// </summary>
        private bool PrintOutPro(PrintContext printContext, EscCommand escCommand,
            PrinterDeviceItem printer, JobListHeadData jobListHeadData,
            IList<JobListItemData> jobListItemDatas, int JobListFormat, ref string businessAttach)
        {
            #region 过滤出需要打印的商品明细

            if (jobListItemDatas == null || jobListItemDatas.Count() == 0)
            {
                return false;
            }
            // A row goes to this printer when it is a main row routed to it through any of the
            // four PrinterNumber slots, or a hold row. Each row is assumed to have at least four
            // slots.
            var printItemDatas = jobListItemDatas.Where(x => (x.Condition == 0 || x.Condition == ItemConditionEnum.SET_ITEM)
                                                && (x.ItemGroup == "----" || x.PrinterNumber[0] == printer.PrinterNo ||
                                                    x.PrinterNumber[1] == printer.PrinterNo || x.PrinterNumber[2] == printer.PrinterNo || x.PrinterNumber[3] == printer.PrinterNo));

            if (printItemDatas.Count() == 0)
            {
                return false;
            }

            // Hold rows alone never start a ticket.
            if (printItemDatas.All(x => x.ItemGroup == "----"))
            {
                return false;
            }

            #endregion

            //打印工单
            int printJobListCopies = printer.JobListCopies;
            // Course headings are used when any row has a course code. Format 1 clears this later
            // because it groups by category instead.
            bool existCourses = jobListItemDatas.Any(x => !string.IsNullOrEmpty(x.CourseCode));
            string printedOrderNo = "";
            // The short form takes the three characters at index 7 of BusinessNo and keeps the
            // last two digits. For example, "245" becomes 45 and prints "045", while "300" becomes
            // 0, then 100, and prints "100". The long form takes four characters from index 6.
            // Both need BusinessNo to be at least 10 characters long.
            if (printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
            {
                int jobListOrderNo = Convert.ToInt32(printContext.PrintJob.BusinessNo.Substring(7, 3));
                jobListOrderNo = jobListOrderNo % 100;
                if (jobListOrderNo == 0)
                {
                    jobListOrderNo = 100;
                }
                printedOrderNo = jobListOrderNo.ToString().PadLeft(3, '0');
            }
            else
            {
                printedOrderNo = printContext.PrintJob.BusinessNo.Substring(6, 4);
            }

            // The loop index is passed on as pageCounter, so every copy after the first gets the
            // COPY banner.
            for (int i = 0; i < printJobListCopies; i++)
            {
                // Clearing the remembered category makes the first item of each copy print its
                // category heading again.
                Category = "";
                if (JobListFormat == 11 ||
                    JobListFormat == 12 ||
                    JobListFormat == 15 ||
                    JobListFormat == 17 ||
                    JobListFormat == 18 ||
                    JobListFormat == 19 ||
                    JobListFormat == 20 ||
                    JobListFormat == 21 ||
                    JobListFormat == 22 ||
                    JobListFormat == 23 ||
                    JobListFormat == 24
                   )
                {
                    // This local width shadows the PaperWidth field and is used only by the label
                    // layout below. For example, format 12 gives 25.
                    int PaperWidth = 20;


                    if (JobListFormat == 11)
                    {
                        PaperWidth = 20;
                    }
                    else if (JobListFormat == 12)
                    {
                        PaperWidth = 25;
                    }
                    else if (JobListFormat == 15)
                    {
                        PaperWidth = 17;
                    }
                    else if (JobListFormat == 17)
                    {
                        PaperWidth = 17;
                    }
                    else if (JobListFormat == 18)
                    {
                        PaperWidth = 25;
                    }
                    else if (JobListFormat == 19 || JobListFormat == 21)
                    {
                        PaperWidth = 30;
                    }
                    else if (JobListFormat == 20)
                    {
                        PaperWidth = 23;
                    }
                    else if (JobListFormat == 22 || JobListFormat == 23 || JobListFormat == 24)
                    {
                        PaperWidth = 20;
                    }

                    // Label font size 0 widens the text budget by 6. For example, format 12 goes
                    // from 25 to 31.
                    if (printContext.SysPrintFormat.PrintLabelFontSize == 0)
                    {
                        PaperWidth += 6;//增加字体大小6
                    }

                    // Labels sort by CourseIndex, then IDNo. Hold rows are excluded here because
                    // only PrinterNumber matches are accepted.
                    var jobListItemDatasWhere = jobListItemDatas.OrderBy(x => x.CourseIndex).ThenBy(x => x.IDNo)
                        .Where(x => (x.Condition == 0 || x.Condition == ItemConditionEnum.SET_ITEM) &&
                                    (x.PrinterNumber[0] == printer.PrinterNo || x.PrinterNumber[1] == printer.PrinterNo ||
                                     x.PrinterNumber[2] == printer.PrinterNo || x.PrinterNumber[3] == printer.PrinterNo));   //前后道菜需求

                    escCommand.LabelFontSize = printContext.SysPrintFormat.PrintLabelFontSize;
                    escCommand.DirectionForward = printContext.SysPrintFormat.PrintLabelDirectForward;
                    // myCopies numbers the labels across all parents. allCopies adds the truncated
                    // quantities, so Qty values 2 and 1.5 give a total of 3 labels.
                    int myCopies = 0;
                    int allCopies = jobListItemDatasWhere.Sum(x => (int)x.Qty);
                    foreach (var parentLevelNode in jobListItemDatasWhere)
                    {

                        #region 获取出子项 2024/07 简单层级

                        IList<JobListItemData> orignalItemData = new List<JobListItemData>();
                        // The rows are re-mapped for every parent, and children are taken from
                        // this list rather than from jobListItemDatas. The Qty division further
                        // down acts on these entries.
                        orignalItemData = jobListItemDatas.MapperList<JobListItemData, JobListItemData>();

                        IEnumerable<JobListItemData> childLevelDatas = new List<JobListItemData>();

                        // For a plain parent, the set is the rows whose ParentSerialNo equals its
                        // SerialNo, excluding set items. For a set item, the set row itself is
                        // added.
                        if (parentLevelNode.Condition == 0)
                        {
                            childLevelDatas = orignalItemData.Where(x => x.ParentSerialNo == parentLevelNode.SerialNo
                                                                         && x.Condition != ItemConditionEnum.SET_ITEM).OrderBy(x => x.IDNo);
                        }
                        else if (parentLevelNode.Condition == ItemConditionEnum.SET_ITEM)
                        {
                            childLevelDatas = orignalItemData.Where(x => (x.ParentSerialNo == parentLevelNode.SerialNo
                                                                         && x.Condition != ItemConditionEnum.SET_ITEM)
                                                                         || x.SerialNo == parentLevelNode.SerialNo).OrderBy(x => x.IDNo);
                        }

                        #endregion

                        // A parent that yields an empty set prints no label at all.
                        if (childLevelDatas.Count() == 0) continue;

                        string printContent = "+";

                        string printContent2 = "+";

                        // The QR text starts with the order number. Formats 22 to 24 use "|" after
                        // it and "," between items. Other formats use "+" for both separators.
                        string qrcodeDetail = jobListHeadData.OrderNo;
                        if (JobListFormat == 22
                             || JobListFormat == 23
                             || JobListFormat == 24
                            )
                        {
                            // Example for formats 22 and 23: order "A1", a main row with barcode
                            // "B1" and a child "X_Y" give "A1|B1,XY" once the trailing comma is
                            // trimmed. Rows whose barcode is "IGN" are left out.
                            printContent = "|";
                            printContent2 = ",";
                            if (qrcodeDetail != "") { qrcodeDetail += printContent; }
                            foreach (var item in childLevelDatas)
                            {
                                if (item.Barcode == "IGN") continue;

                                if ((item.Condition == 0 || item.Condition == ItemConditionEnum.SET_ITEM)
                                    && item.Barcode != "")
                                {
                                    qrcodeDetail += item.Barcode;
                                } else
                                {
                                    qrcodeDetail += item.ItemCode.Replace("_","");
                                }
                                          
                                qrcodeDetail += printContent2;
                            }
                            // Format 24 appends a code from the summed Cost of non-main children.
                            // The sum is rounded up, clamped to 0 to 5, then multiplied by 100 and
                            // added to 1100. For example, a sum of 2.3 gives 3, then 1400,
                            // followed by "|".
                            if (JobListFormat == 24)
                            {
                                int burgerCount = (int)Math.Ceiling(childLevelDatas
                                                    .Where(x => x.Condition != 0
                                                    && x.Condition != ItemConditionEnum.SET_ITEM)
                                                    .ToList().Sum(x => x.Cost));

                                if (burgerCount < 0) burgerCount = 0;

                                if (burgerCount > 5) burgerCount = 5;
                                int convertCode = (burgerCount) * 100 + 1100;
                                qrcodeDetail += convertCode;
                                qrcodeDetail += printContent;
                            }
                            // Only trailing commas are trimmed. The "|" that format 24 adds stays
                            // at the end.
                            qrcodeDetail = qrcodeDetail.TrimEnd(printContent2.ToCharArray());
                        }
                        else
                        {
                            // Example for other formats: order "A1", a main row "X_Y" with barcode
                            // "B1" and a child "Z" give "A1+XY+B1+Z".
                            foreach (var item in childLevelDatas)
                            {
                                if (qrcodeDetail != "")
                                {
                                    qrcodeDetail += (item.Condition == 0
                                                    || item.Condition == ItemConditionEnum.SET_ITEM)
                                                    ? printContent : printContent2;
                                }
                                qrcodeDetail += item.ItemCode.Replace("_","");

                                if ((item.Condition == 0 || item.Condition == ItemConditionEnum.SET_ITEM)
                                    && item.Barcode != "")
                                {
                                    qrcodeDetail += printContent + item.Barcode;
                                }
                            }
                        }
                        
                        // The quantity is truncated to a whole label count. When it is above 1,
                        // each child's Qty is divided by it, so a parent of 3 with a child of 3
                        // prints 1 per label. A Qty below 1 prints no label.
                        int count = (int)parentLevelNode.Qty;
                        if (count > 1)
                        {
                            foreach (var node in childLevelDatas)
                            {
                                node.Qty = node.Qty / count;
                            }
                        }
                        while (count > 0)
                        {
                            myCopies++;
                            count--;
                            string temp = "";

                            // Customer name handling: with name-instead set, the first 10
                            // characters replace the order number. Otherwise the name goes on its
                            // own line, cut to the label width.
                            bool PrintCustomNameOnLabel = (printContext.ProfilePrintOption.PrintCustomerNameOnJobList && jobListHeadData.CustomerName != null);
                            string temp1 = "";
                            string temp3 = printedOrderNo;
                            if (PrintCustomNameOnLabel)
                            {
                                if (printContext.ProfilePrintOption.PrintCustNameInsteadOnLabelJobList)
                                {
                                    temp3 = FormatHelper.Substring(jobListHeadData.CustomerName, 0, 10);
                                }
                                else
                                {
                                    temp1 = FormatHelper.Substring(jobListHeadData.CustomerName, 0, PaperWidth);
                                }
                            }


                            // The table number replaces the order number when order-number
                            // printing is off and TableNo is not "", unless the customer name has
                            // already replaced it.
                            if (!printContext.ProfilePrintOption.PrintOrderNoOnLableJobList && jobListHeadData.TableNo != "")
                            {
                                if (!PrintCustomNameOnLabel || !printContext.ProfilePrintOption.PrintCustNameInsteadOnLabelJobList)
                                {
                                    temp3 = jobListHeadData.TableNo;
                                }
                            }

                            // Formats 20 and 23 always show the last four characters of OrderNo,
                            // overriding the choices above.
                            if (JobListFormat == 20 || JobListFormat == 23)
                            {
                                temp3 = FormatHelper.Substring(jobListHeadData.OrderNo, jobListHeadData.OrderNo.Length - 4, 4);
                            }

                            // Default header is "HH:mm   <number>". Formats 20 and 23 use
                            // "LF:#<number>   HH:mm". Format 22 uses "<number> dd-MM HH:mm".
                            temp = DateTime.Now.ToString("HH:mm") + "   " + temp3;
                            string copiesText = myCopies.ToString() + "/" + allCopies.ToString();
                            if (JobListFormat == 20 || JobListFormat == 23)
                            {
                                temp = "LF:#" + temp3 + "   " + DateTime.Now.ToString("HH:mm");
                            }

                            if (JobListFormat == 22)
                            {
                                temp = temp3 + " " + DateTime.Now.ToString("dd-MM HH:mm");
                            }

                            // The left column width is PaperWidth minus half the header length.
                            // For example, width 20 with an 11-character header gives 15, then two
                            // spaces, then "2/3". A longer header is not cut.
                            temp = FormatHelper.PaddingStringFormat("{0,-" + (PaperWidth - temp.Length / 2).ToString() + "}  {1}", temp, copiesText);

                            escCommand.OutPutToPrinter(temp);
                            if (temp1 != "")
                            {
                                escCommand.OutPutToPrinter(temp1);
                            }

                            // Every label appends each child's IDNo, so a parent printed as three
                            // labels lists its IDNos three times.
                            foreach (var node in childLevelDatas)
                            {
                                PrintMainItemLabel(printContext, printer, node, PaperWidth, ref escCommand);
                                businessAttach += "," + node.IDNo.ToString();
                            }

                            if (JobListFormat == 20 || JobListFormat == 23)
                            {
                                if (!string.IsNullOrEmpty(jobListHeadData.Channel))
                                {
                                    escCommand.OutPutToPrinter(jobListHeadData.Channel + jobListHeadData.TableNo);
                                }
                            }
                            // Formats 20 to 24 end each label with the QR text, sent as an
                            // ordinary output line prefixed "QRCODE::".
                            if (JobListFormat == 20
                                || JobListFormat == 21
                                || JobListFormat == 22
                                || JobListFormat == 23
                                || JobListFormat == 24
                                )
                            {
                                if (qrcodeDetail != "")
                                {
                                    escCommand.OutPutToPrinter("QRCODE::" + qrcodeDetail);
                                }

                            }

                            // A partial cut follows every label, so each unit comes out as its own
                            // slip.
                            escCommand.AddFeedPaperCutPartial();
                        }
                    }
                }
                else if (JobListFormat == 13)
                {
                    // Format 13 prints each routed main row as its own ticket, in list order. j
                    // numbers the tickets for the "j/total" footer.
                    var jobListItemDatasWhere = jobListItemDatas
                        .Where(x => (x.Condition == 0 || x.Condition == ItemConditionEnum.SET_ITEM)
                                    && (x.PrinterNumber[0] == printer.PrinterNo || x.PrinterNumber[1] == printer.PrinterNo ||
                                        x.PrinterNumber[2] == printer.PrinterNo || x.PrinterNumber[3] == printer.PrinterNo));
                    int j = 0;


                    foreach (var parentLevelNode in jobListItemDatasWhere)
                    {
                        j++;

                        //特殊需求，根据商品份数分开打印
                        int loopCountForQty = 0;
                        int loopQty = 1;

                        // With SplitPrintMultiOrdered, a row prints once per unit rounded up, so
                        // Qty 2.5 gives 3 tickets. Otherwise it prints one ticket.
                        if (printContext.ProfilePrintOption.SplitPrintMultiOrdered)
                        {
                            loopCountForQty = 0;
                            loopQty = (int)Decimal.Ceiling(parentLevelNode.Qty);
                        }
                        else
                        {
                            //不再进入重复循环打印
                            loopCountForQty = 0;
                            loopQty = 1;
                        }

                        while (loopCountForQty < loopQty)
                        {


                            #region 获取出子项 2024/07 简单层级

                            IEnumerable<JobListItemData> childLevelDatas = new List<JobListItemData>();

                            if (parentLevelNode.Condition == 0)
                            {
                                // Children come straight from jobListItemDatas here. Unlike the
                                // label branch, nothing is re-mapped and no quantities are
                                // divided.
                                childLevelDatas = jobListItemDatas.Where(x => x.ParentSerialNo == parentLevelNode.SerialNo
                                                                             && x.Condition != ItemConditionEnum.SET_ITEM).OrderBy(x => x.IDNo);
                            }
                            else if (parentLevelNode.Condition == ItemConditionEnum.SET_ITEM)
                            {
                                childLevelDatas = jobListItemDatas.Where(x => (x.ParentSerialNo == parentLevelNode.SerialNo
                                                                             && x.Condition != ItemConditionEnum.SET_ITEM)
                                                                             || x.SerialNo == parentLevelNode.SerialNo).OrderBy(x => x.IDNo);
                            }

                            #endregion

                            // An empty child set ends this row's loop without writing a ticket.
                            if (childLevelDatas.Count() != 0)
                            {
                                //设置打印头
                                escCommand.AddFeed(escCommand.FirstFeedLines);
                                // The copy index i drives the COPY banner, so repeated tickets
                                // within one copy are not marked as copies.
                                PrintJobListHeader(printContext, printer, jobListHeadData, i, ref escCommand);
                                ResetFontSize(printContext, ref escCommand);

                                #region 打印Table头和反映基本信息

                                string temp = "";
                                string temp1 = "";
                                // The left text comes from the order kind or type, and the right
                                // text collects table, persons and order number. When
                                // EnableEatInTakeAwayFunction is on, IsDelivery true prints "Eat
                                // In".
                                if (jobListHeadData.OrderKind == (int)BillKindEnum.TableService)
                                {
                                    temp = "Table ";
                                    temp1 = jobListHeadData.TableNo;
                                }
                                else if (jobListHeadData.OrderKind == (int)BillKindEnum.QuickSale)
                                {
                                    if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                                    {
                                        if (jobListHeadData.IsDelivery)
                                        {
                                            temp = "Eat In";
                                        }
                                        else
                                        {
                                            temp = "Take Away";
                                        }
                                    }
                                    else
                                    {
                                        temp = "Quick Sale";
                                    }

                                }
                                else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderDelivery)
                                {
                                    temp = "Delivery";
                                }
                                else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderPickUp)
                                {
                                    temp = "Pick Up";
                                }
                                else
                                {
                                    temp = "Take Away";
                                }
                                string orderNoText = "";
                                // Persons print as "[adults]" or "[adults,kids]". A "/" then
                                // separates them from the order number, for example
                                // "12[4,2]/#045".
                                if (printContext.ProfilePrintOption.PrintPersonsOnJobList && Math.Abs(jobListHeadData.Persons) >= 1)
                                {
                                    string person = jobListHeadData.Persons.ToString();
                                    if (jobListHeadData.Kids >= 1)
                                    {
                                        person = person + "," + jobListHeadData.Kids.ToString(); ;
                                    }
                                    temp1 += "[" + person + "]";
                                }
                                if (!string.IsNullOrEmpty(temp1)) { temp1 += "/"; }

                                orderNoText = "#" + printedOrderNo;

                                temp1 += orderNoText;

                                // Pads to the 20-wide field. For example, "Table " (6 characters)
                                // plus "12/#045" (7 characters) gets 7 spaces between them. If the
                                // two parts together are 20 or longer, they are joined without
                                // padding.
                                if ((temp.Length + temp1.Length) < PaperWidth)
                                {
                                    temp = temp + FormatHelper.PaddingStringFormat("{0,-" + (PaperWidth - temp.Length - temp1.Length).ToString() + "}", "") + temp1;
                                }
                                else
                                {
                                    temp += temp1;
                                }
                                escCommand.OutPutToPrinter(temp);

                                if (jobListHeadData.DueTime != null)
                                {
                                    // A due time that formats to the sentinel string compared here
                                    // is treated as unset and prints nothing.
                                    if (jobListHeadData.DueTime.Value.ToString("dd/MM/yyyy") != "01/01/1900")
                                    {
                                        escCommand.OutPutToPrinter(LineStr);
                                        string timeTitle = "Due Time: ";

                                        if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderDelivery)
                                        {
                                            timeTitle = "Delivery Time: ";
                                        }
                                        else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderPickUp)
                                        {
                                            timeTitle = "Pick Up Time: ";
                                        }
                                        else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderTakeaway)
                                        {
                                            timeTitle = "Take Away Time: ";
                                        }
                                        else if (jobListHeadData.OrderType == (int)OrderTypeEnum.TableServiceDineIn)
                                        {
                                            timeTitle = "Dine-In Time: ";
                                        }
                                        else if (jobListHeadData.OrderType == (int)OrderTypeEnum.QuickSaleTakeaway)
                                        {
                                            timeTitle = "Quick Sale Time: ";
                                        }
                                        escCommand.OutPutToPrinter(timeTitle);
                                        // JobListTimeFormat 0 means 24-hour time. Any other value
                                        // means 12-hour time with AM/PM.
                                        if (printContext.ProfilePrintFormat.JobListTimeFormat == 0)
                                        {
                                            temp = jobListHeadData.DueTime.Value.ToString("dd/MM/yyyy HH:mm");
                                        }
                                        else
                                        {
                                            temp = jobListHeadData.DueTime.Value.ToString("dd/MM/yyyy h:mm tt");
                                        }
                                        escCommand.OutPutToPrinter(temp);
                                        escCommand.OutPutToPrinter(LineStr);
                                    }
                                }

                                #endregion

                                #region 打印商品

                                // The parent's quantity goes to PrintMainItemOne, so instruction
                                // quantities can be shown per copy.
                                decimal parentQty = parentLevelNode.Qty;

                                foreach (var node in childLevelDatas)
                                {
                                    PrintMainItemOne(printContext, printer, node, parentQty, JobListFormat, ref escCommand);
                                    businessAttach += "," + node.IDNo.ToString();
                                }

                                if (!string.IsNullOrEmpty(jobListHeadData.Notes))
                                {
                                    escCommand.OutPutToPrinter(LineStr);
                                    escCommand.OutPutToPrinter("Note:" + jobListHeadData.Notes);
                                    escCommand.OutPutToPrinter(LineStr);
                                }

                                escCommand.SetBlackFontA();

                                #endregion

                                #region 打印尾

                                // The job's OpName, when set, replaces the settling operator's
                                // name in the footer.
                                string temp3 = jobListHeadData.BalanceOpName;
                                if (!string.IsNullOrEmpty(printContext.PrintJob.OpName))
                                {
                                    temp3 = printContext.PrintJob.OpName;
                                }

                                // The footer date order differs from the due-time line: 0 gives
                                // dd/MM/yyyy, any other value gives yyyy-MM-dd.
                                if (printContext.ProfilePrintFormat.JobListTimeFormat == 0)
                                {
                                    temp = DateTime.Now.ToString("dd/MM/yyyy HH:mm") +
                            " #" + printedOrderNo + " " + temp3;
                                }
                                else
                                {
                                    temp = DateTime.Now.ToString("yyyy-MM-dd HH:mm") +
                            " #" + printedOrderNo + " " + temp3;
                                }

                                // The total counts the filtered parent rows, not tickets. With
                                // split printing, several tickets can share the same "j/total".
                                string temp4 = j.ToString() + "/" + jobListItemDatasWhere.Count().ToString();

                                // The footer is padded against a fixed 20 rather than PaperWidth,
                                // using the same half-length rule as the labels.
                                temp = FormatHelper.PaddingStringFormat("{0,-" + (20 - temp.Length / 2).ToString() + "}  {1}", temp, temp4);
                                escCommand.OutPutToPrinter(temp);

                                if (printContext.ProfilePrintOption.PrintOnlineNoOnJobList)
                                {
                                    var onlineOrder = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(jobListHeadData.OrderNo);
                                    if (onlineOrder != null)
                                    {
                                        temp = "Online No: " + onlineOrder.OnlineOrderId;
                                        escCommand.OutPutToPrinter(temp);
                                    }
                                }

                                if (printContext.ProfilePrintOption.PrintCustomerNameOnJobList)
                                {
                                    if (!string.IsNullOrEmpty(jobListHeadData.CustomerName))
                                    {
                                        escCommand.SetBlackFontB();
                                        escCommand.OutPutToPrinter(jobListHeadData.CustomerName);
                                    }
                                    if (jobListHeadData.OrderKind == (int)BillKindEnum.PhoneOrder)
                                    {
                                        escCommand.SetBlackFontA();
                                        if (!string.IsNullOrEmpty(jobListHeadData.CustomerTelephone))
                                        {
                                            escCommand.OutPutToPrinter(jobListHeadData.CustomerTelephone);
                                        }
                                    }
                                }

                                //称重项手工输入
                                if (jobListItemDatas.Any(x => x.Scalable == true && x.ManuallyEnterWeight == true))
                                {
                                    temp = "# Weight quantity is manually entered.";
                                    escCommand.OutPutToPrinter(temp);
                                }

                                escCommand.AddFeed(escCommand.FeedLines);
                                escCommand.AddFeedPaperCutPartial();

                                #endregion

                                loopCountForQty++;

                                // Leaving at loopQty, and breaking on an empty child set, keeps
                                // each row from printing more tickets than its rounded quantity.
                                if (loopCountForQty == loopQty)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                    }
                }
                else
                {
                    IList<string> printedList;
                    IEnumerable<JobListItemData> jobListItemDatasWhere = null;

                    // Format 1 groups by category and drops course headings. Every other classic
                    // format orders by CourseIndex, then IDNo. Both include hold rows.
                    if (JobListFormat == 1)
                    {
                        existCourses = false;
                        jobListItemDatasWhere = jobListItemDatas.OrderBy(x => x.Category).ThenBy(x => x.IDNo)
                            .Where(x => (x.Condition == 0 || x.Condition == ItemConditionEnum.SET_ITEM)
                                        && (x.ItemGroup == "----" || x.PrinterNumber[0] == printer.PrinterNo ||
                                            x.PrinterNumber[1] == printer.PrinterNo ||
                                            x.PrinterNumber[2] == printer.PrinterNo ||
                                            x.PrinterNumber[3] == printer.PrinterNo));
                    }
                    else
                    {
                        jobListItemDatasWhere = jobListItemDatas.OrderBy(x => x.CourseIndex).ThenBy(x => x.IDNo)
                            .Where(x => (x.Condition == 0 || x.Condition == ItemConditionEnum.SET_ITEM)
                                        && (x.ItemGroup == "----" || x.PrinterNumber[0] == printer.PrinterNo ||
                                            x.PrinterNumber[1] == printer.PrinterNo ||
                                            x.PrinterNumber[2] == printer.PrinterNo ||
                                            x.PrinterNumber[3] == printer.PrinterNo));
                    }

                    //如果过滤出来只有暂停(-----)，那么不打厨房单；只有1行暂停(-----)时，打印会多走一张空白纸
                    if (jobListItemDatasWhere.All(x => x.ItemGroup == "----"))
                    {
                        continue;
                    }


                    // pageCounter is only used to spot a hold row in the last position.
                    // jobListTotal adds the discounted line amounts for the footer.
                    int pageCounter = 0;
                    decimal jobListTotal = 0;

                    // The lead feed, header and title are written once per copy, before any item.
                    escCommand.AddFeed(escCommand.FirstFeedLines);

                    //打印表头
                    PrintJobListHeader(printContext, printer, jobListHeadData, i, ref escCommand);

                    //打印标题
                    PrintJobListTitle(printContext, printer, jobListHeadData, i, ref escCommand);

                    // printedList stops a row from printing twice in one copy when it is reachable
                    // from more than one parent, for example a set row and its own listing.
                    printedList = new List<string>();
                    foreach (var parentLevelNode in jobListItemDatasWhere)
                    {
                        // Format 1 never prints hold rows.
                        if (JobListFormat == 1 && parentLevelNode.ItemGroup == "----") continue;

                        pageCounter++;

                        // A hold row in the last counted position is skipped, so a ticket does not
                        // end with a hold banner.
                        if (pageCounter == jobListItemDatasWhere.Count() && parentLevelNode.ItemGroup == "----")
                        {
                            pageCounter--;
                            continue;
                        }

                        #region 获取出子项 2024/07 简单层级

                        IEnumerable<JobListItemData> childLevelDatas = new List<JobListItemData>();

                        if (parentLevelNode.Condition == 0)
                        {
                            childLevelDatas = jobListItemDatas.Where(x => x.ParentSerialNo == parentLevelNode.SerialNo
                                                                         && x.Condition != ItemConditionEnum.SET_ITEM).OrderBy(x => x.IDNo);
                        }
                        else if (parentLevelNode.Condition == ItemConditionEnum.SET_ITEM)
                        {
                            // In this branch a set item's children are not filtered by Condition,
                            // unlike the label and format-13 branches.
                            childLevelDatas = jobListItemDatas.Where(x => x.ParentSerialNo == parentLevelNode.SerialNo
                                                                         || x.SerialNo == parentLevelNode.SerialNo).OrderBy(x => x.IDNo);
                        }
                        #endregion

                        childLevelDatas = childLevelDatas.Where(x => !printedList.Contains(x.SerialNo));
                        if (childLevelDatas.Count() == 0) continue;

                        //计算当前商品份数
                        decimal entryQty = parentLevelNode.Qty;

                        //计算当前商品合计金额
                        foreach (var childNode in childLevelDatas)
                        {
                            printedList.Add(childNode.SerialNo);

                            // The total uses discounted prices. For example, Qty 2 at price 10
                            // with 10% discount adds 2 × 10 × 0.9 = 18.
                            jobListTotal += childNode.Qty * childNode.Price * (1 - childNode.DiscountRate / 100);

                            //指引单独占一行做打印输出
                            if (childNode.Instruction == false)
                            {
                                // Main rows get the category heading logic and wrapping.
                                // Instruction rows are indented, and their quantity is shown
                                // relative to the parent's quantity.
                                PrintMainItem(printContext, printer, childNode, JobListFormat, ref escCommand, existCourses);
                                businessAttach += "," + childNode.IDNo.ToString();
                            }
                            else
                            {
                                PrintInstructionItem(printContext, printer, childNode, entryQty, ref escCommand);
                                businessAttach += "," + childNode.IDNo.ToString();
                            }

                        }

                    }

                    //打印表尾
                    PrintJobListFoot(printContext, jobListHeadData, jobListTotal, i, ref escCommand, jobListItemDatasWhere);

                }
            }

            return true;
        }

        #endregion

        #region PrintJobListHeader

        /// <summary>
        /// Resets the body font and prints the COPY banner for copies after the first or for
        /// PrintAll jobs. The other parameters are not read.
        /// </summary>
        private void PrintJobListHeader(PrintContext printContext, PrinterDeviceItem printer,
            JobListHeadData jobListHeadData, int pageCounter, ref EscCommand escCommand)
        {
            ResetFontSize(printContext, ref escCommand);

            if (pageCounter > 0 || printContext.PrintJob.PrintAll)
            {
                string temp = "******* COPY *******";
                escCommand.OutPutToPrinter(temp);
            }

        }
        #endregion

        #region PrintJobListTitle

        /// <summary>
        /// Writes the classic ticket title block: the add/course banner, the printer's title for
        /// the order kind, the order and table lines, customer, channel, staff, notes at the head,
        /// and due time. It uses the PaperWidth field, which is 20.
        /// </summary>
        private void PrintJobListTitle(PrintContext printContext, PrinterDeviceItem printer,
            JobListHeadData jobListHeadData, int pageCounter, ref EscCommand escCommand)
        {
            ResetFontSize(printContext, ref escCommand);

            //字体加粗
            if (jobListHeadData.OrderKind == (int)BillKindEnum.TableService && printContext.ProfilePrintOption.AutoPrintJobList)
            {
                escCommand.SetBlackFontC();
            }

            string temp;
            if (jobListHeadData.OrderKind == (int)BillKindEnum.TableService && printContext.ProfilePrintOption.AutoPrintJobList)
            {
                // The banner appears only for new items on a partial print. Course jobs say SEND
                // COURSE. A branch whose Iso3 is "HKG" gets the Chinese wording.
                if (!printContext.PrintJob.PrintAll && jobListHeadData.IsAddNewItem)
                {
                    if (printContext.PrintJob.JobKind == PrintJobKindEnum.CourseJobList)
                    {
                        temp = "*** SEND COURSE ***";
                    }
                    else
                    {
                        temp = "*** ADD NEW ITEM ***";

                        if (printContext.ProfileBranch.Iso3 == "HKG")//商圈需求
                        {
                            temp = "    *** 加單 ***";
                        }
                    }
                    escCommand.OutPutToPrinter(temp);
                }
            }
            //分单打印课程时，需要标识[SEND COURSE]
            else if (printContext.PrintJob.JobKind == PrintJobKindEnum.CourseJobList && printContext.ProfilePrintOption.AutoPrintJobList && !printContext.PrintJob.PrintAll && jobListHeadData.IsAddNewItem && printContext.PrintJob.JobKind == PrintJobKindEnum.CourseJobList)
            {
                temp = "*** SEND COURSE ***";
                escCommand.OutPutToPrinter(temp);
            }

            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(" ");

            ResetFontSize(printContext, ref escCommand);

            string temp1;
            switch (jobListHeadData.OrderKind)
            {
                case (int)BillKindEnum.TableService:
                    temp1 = printer.TableOrderJobListTitle;
                    break;
                case (int)BillKindEnum.PhoneOrder:
                    temp1 = printer.PhoneOrderJobListTitle;
                    break;
                default:
                    temp1 = printer.QuickServiceJobListTitle;
                    break;
            }
            // The title is centred in 20 columns. For example, a 7-character title gets (20 - 7) /
            // 2 = 6 leading spaces. Math.Max stops a title of 20 or more from giving a negative
            // width.
            if (!string.IsNullOrEmpty(temp1))
            {
                temp1 = string.Format("{0,-" + Math.Max(0, (PaperWidth - temp1.Length) / 2).ToString() + "}{1}", "", temp1);
                escCommand.OutPutToPrinter(temp1);
                escCommand.OutPutToPrinter(" ");
            }
            ResetFontSize(printContext, ref escCommand);

            escCommand.OutPutToPrinter(LineStr);

            string temp2;
            // The order number is derived the same way as in PrintOutPro, but from the head's
            // OrderNo instead of the job's BusinessNo.
            if (printContext.ProfilePrintOption.PrintOrderNoOnJobList)
            {
                if (!printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
                {
                    temp2 = "#" + jobListHeadData.OrderNo.Substring(6, 4);

                }
                else
                {
                    int jobListOrderNo = Convert.ToInt32(jobListHeadData.OrderNo.Substring(7, 3));
                    jobListOrderNo = jobListOrderNo % 100;
                    if (jobListOrderNo == 0)
                    {
                        jobListOrderNo = 100;
                    }
                    temp2 = "#" + jobListOrderNo.ToString().PadLeft(3, '0');
                }
            }
            else
            {
                temp2 = "";
            }

            if (jobListHeadData.OrderKind == (int)BillKindEnum.TableService)
            {
                // Choice 1 prints the table description when one exists. Any other choice, or a
                // missing description, prints the table number.
                if (printContext.ProfilePrintFormat.PrintTableNumberChoice == 1 && !string.IsNullOrEmpty(jobListHeadData.TableDescription))
                {
                    temp = "Table: " + jobListHeadData.TableDescription;
                }
                else
                {
                    temp = "Table: " + jobListHeadData.TableNo;
                }
                if (!string.IsNullOrEmpty(temp2))
                {
                    temp = temp + FormatHelper.PaddingStringFormat(FormatUtils.PrintLengthFormat(PaperWidth - temp.Length - temp2.Length), "") + temp2;
                }
                escCommand.OutPutToPrinter(temp);
                if (printContext.ProfilePrintOption.PrintPersonsOnJobList && Math.Abs(jobListHeadData.Persons) >= 1)
                {
                    string person = jobListHeadData.Persons.ToString();
                    if (jobListHeadData.Kids >= 1)
                    {
                        person = person + "," + jobListHeadData.Kids.ToString(); ;
                    }
                    temp = FormatHelper.PaddingStringFormat("Cover: {0}", person);
                    escCommand.OutPutToPrinter(temp);
                }
                if (printContext.ProfilePrintOption.PrintOrderDateOnJobList)
                {
                    temp = jobListHeadData.OrderDate;
                    escCommand.OutPutToPrinter(temp);
                }
            }
            else if (jobListHeadData.OrderKind == (int)BillKindEnum.QuickSale)
            {
                if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                {
                    if (jobListHeadData.IsDelivery)
                    {
                        temp = "Eat In";
                    }
                    else
                    {
                        temp = "Take Away";
                    }
                }
                else
                {
                    temp = "Quick Sale";
                }
                escCommand.OutPutToPrinter(temp);
                if (printContext.ProfilePrintOption.PrintOrderDateOnJobList)
                {
                    temp = jobListHeadData.OrderDate;
                }
                else
                {
                    temp = "";
                }
                if (!string.IsNullOrEmpty(temp2))
                {
                    temp = temp + FormatHelper.PaddingStringFormat("{0,-" + (PaperWidth - temp.Length - temp2.Length).ToString() + "}", "") + temp2;
                }
                if (!string.IsNullOrEmpty(temp))
                {
                    escCommand.OutPutToPrinter(temp);
                }
                // With pagers enabled, a real TableNo is printed as the pager number. The
                // placeholder table names "QuickSale" and "Take away" fall through to the customer
                // name.
                if (printContext.ProfileGeneral.EnablePagerFunction && !string.IsNullOrEmpty(jobListHeadData.TableNo)
                    && jobListHeadData.TableNo != "QuickSale" && jobListHeadData.TableNo != "Take away")
                {
                    temp = "Pager No.: " + jobListHeadData.TableNo;
                    escCommand.OutPutToPrinter(temp);
                }
                else if (!string.IsNullOrEmpty(jobListHeadData.CustomerName))
                {
                    temp = jobListHeadData.CustomerName;
                    escCommand.OutPutToPrinter(temp);
                }
            }
            else
            {
                if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderDelivery)
                {
                    temp = "Delivery";
                }
                else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderPickUp)
                {
                    temp = "Pick Up";
                }
                else
                {
                    temp = "Take Away";
                }
                escCommand.OutPutToPrinter(temp);
                if (printContext.ProfilePrintOption.PrintOrderDateOnJobList)
                {
                    temp = jobListHeadData.OrderDate;
                }
                else
                {
                    temp = "";
                }
                if (!string.IsNullOrEmpty(temp2))
                {
                    temp = temp + FormatHelper.PaddingStringFormat("{0,-" + (PaperWidth - temp.Length - temp2.Length).ToString() + "}", "") + temp2;
                }
                if (!string.IsNullOrEmpty(temp))
                {
                    escCommand.OutPutToPrinter(temp);
                }
            }

            if (printContext.SysPrintOptions.PrintCustomerNameOnJoblistTOP && !string.IsNullOrEmpty(jobListHeadData.CustomerName))
            {
                escCommand.OutPutToPrinter(jobListHeadData.CustomerName);
            }

            //通道需求，三方的工单上专门打印出"Channel+  渠道订单号"
            if (jobListHeadData.MachineID.Equals("UBER") || jobListHeadData.MachineID.Equals("EASI") || jobListHeadData.MachineID.Equals("Deliverect"))
            {
                temp = jobListHeadData.Channel + ": " + jobListHeadData.ChannelOrderDisplayId;
                escCommand.OutPutToPrinter(temp);
            }

            if (printContext.ProfilePrintOption.PrintServiceOnJobList)
            {
                // As in the format-13 footer, the job's OpName only replaces the settling operator
                // on copies or PrintAll jobs.
                string op = jobListHeadData.BalanceOpName;
                if (pageCounter > 0 || printContext.PrintJob.PrintAll)
                {
                    if (!string.IsNullOrEmpty(printContext.PrintJob.OpName))
                    {
                        op = printContext.PrintJob.OpName;
                    }
                }
                temp = "Staff: " + op;
                escCommand.OutPutToPrinter(temp);
            }

            //备注打印在头部
            if (printContext.ProfilePrintFormat.NotesAtJobListPosition == 0 && !string.IsNullOrEmpty(jobListHeadData.Notes))
            {
                escCommand.OutPutToPrinter(LineStr);
                escCommand.SetBlackFontA();
                escCommand.OutPutToPrinter("");
                ResetFontSize(printContext, ref escCommand);
                escCommand.OutPutToPrinter(jobListHeadData.Notes);
                escCommand.SetBlackFontA();
                escCommand.OutPutToPrinter("");
                ResetFontSize(printContext, ref escCommand);
            }

            escCommand.OutPutToPrinter(LineStr);

            if (jobListHeadData.DueTime != null)
            {
                if (jobListHeadData.DueTime.Value.ToString("dd/MM/yyyy") != "01/01/1900")
                {
                    string timeTitle = "Due Time: ";
                    if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderDelivery)
                    {
                        timeTitle = "Delivery Time: ";
                    }
                    else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderPickUp)
                    {
                        timeTitle = "Pick Up Time: ";
                    }
                    else if (jobListHeadData.OrderType == (int)OrderTypeEnum.PhoneOrderTakeaway)
                    {
                        timeTitle = "Take Away Time: ";
                    }
                    else if (jobListHeadData.OrderType == (int)OrderTypeEnum.TableServiceDineIn)
                    {
                        timeTitle = "Dine-In Time: ";
                    }
                    else if (jobListHeadData.OrderType == (int)OrderTypeEnum.QuickSaleTakeaway)
                    {
                        timeTitle = "Quick Sale Time: ";
                    }

                    temp = timeTitle;
                    escCommand.OutPutToPrinter(temp);
                    // The classic header prints the due time year first, unlike the day-first
                    // format-13 ticket.
                    if (printContext.ProfilePrintFormat.JobListTimeFormat == 0)
                    {
                        temp = jobListHeadData.DueTime.Value.ToString("yyyy-MM-dd HH:mm");
                    }
                    else
                    {
                        temp = jobListHeadData.DueTime.Value.ToString("yyyy-MM-dd h:mm tt");
                    }
                    escCommand.OutPutToPrinter(temp);

                    escCommand.OutPutToPrinter(LineStr);
                }
            }

        }

        #endregion

        #region PrintMainItem

        /// <summary>
        /// Prints one main row in the classic layout: an optional category or course heading, a
        /// Void marker, the quantity and price, wrapped descriptions with the seat number,
        /// ingredients and special requests. It compares against and updates the Category field, so
        /// calls must run in print order within one copy.
        /// </summary>
        private void PrintMainItem(PrintContext printContext, PrinterDeviceItem printer,
            JobListItemData jobListItemData, int JobListFormat, ref EscCommand escCommand, bool printCourse)
        {
            string temp;
            string tempStr;
            string tempStr1;
            int lineLength;
            int lineWidth;
            // L starts at 3, so both "L > 1" tests below hold and a blank line is written before
            // every item.
            int L = 3;
            int jobListDescriptionIndex = printContext.ProfilePrinter.GetJobListDescription(printer.PrinterNo);
            int jobListSecondDescriptionIndex = printContext.ProfilePrinter.GetSecondJobListDescription(printer.PrinterNo);
            string printCategory = jobListItemData.GetPrintCategory(jobListDescriptionIndex);
            string printCategory1 = jobListItemData.GetPrintCategory1(jobListDescriptionIndex, jobListSecondDescriptionIndex);
            // With course headings, the course descriptions replace the category ones for both the
            // comparison and the heading text.
            if (printCourse)
            {
                //  課程單取課程信息
                printCategory = jobListItemData.GetPrintCourse1(jobListDescriptionIndex);
                printCategory1 = jobListItemData.GetPrintCourse2(jobListDescriptionIndex, jobListSecondDescriptionIndex);
            }
            if (Category != printCategory)
            {
                if (L > 1)
                {
                    escCommand.SetBlackFontA();
                    escCommand.OutPutToPrinter(" ");
                }
                Category = printCategory;
                // Headings are printed only for format 1 or course mode. For other formats a
                // category change just adds the blank line.
                if (JobListFormat == 1 || printCourse)
                {
                    ResetFontSize(printContext, ref escCommand);
                    if (!string.IsNullOrEmpty(Category))
                    {
                        if (Category.Length < 20)
                        {
                            // Centres in 20 columns. For example, "Drinks" (6 characters) gets 7
                            // leading spaces and is then padded to 20. Headings of 20 or more
                            // characters print unpadded.
                            temp = FormatHelper.PaddingStringFormat("{0,-" + ((20 - Category.Length) / 2).ToString() + "}{1}",
                                                                    "", Category);
                            tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                            escCommand.OutPutToPrinter(tempStr);
                        }
                        else
                        {
                            escCommand.OutPutToPrinter(Category);
                        }

                    }

                    if (!string.IsNullOrEmpty(printCategory1))
                    {
                        if (printCategory1.Length < 20)
                        {
                            temp = FormatHelper.PaddingStringFormat(
                                "{0,-" + ((20 - printCategory1.Length) / 2).ToString() + "}{1}", "", printCategory1);
                            tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                            escCommand.OutPutToPrinter(tempStr);
                        }
                        else
                        {
                            escCommand.OutPutToPrinter(printCategory1);
                        }
                    }
                }
            }
            else
            {
                if (L > 1)
                {
                    ResetFontSize(printContext, ref escCommand);
                    escCommand.OutPutToPrinter(" ");
                }
            }
            ResetFontSize(printContext, ref escCommand);

            #region 需求变化，存在void标识但应该是负数的订单

            // Negative quantities get a Void line above the item.
            if (jobListItemData.Qty < 0)
            {
                temp = "Void";
                tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                escCommand.OutPutToPrinter(tempStr);
            }

            #endregion

            #region 商品第一行打印，如果是数量非0的且要显示价格的，那么也这一行打印
            string itemAmount = "";

            if (Math.Abs(jobListItemData.Qty) > 0)
            {
                // Manually entered weights are marked with "#". This matches the footer note about
                // manual weight entry.
                if (jobListItemData.Scalable && jobListItemData.ManuallyEnterWeight)
                {
                    itemAmount = FormatHelper.PaddingStringFormat("# {0} X ", jobListItemData.Qty.ToString("0.###"));
                }
                else
                {
                    itemAmount = FormatHelper.PaddingStringFormat("{0} X ", jobListItemData.Qty.ToString("0.###"));
                }
                //打印数量和价格（厨房单打印的）
                if (printContext.ProfilePrintOption.PrintPriceOnJobList && Math.Abs(jobListItemData.Qty) > 0 && Math.Abs(jobListItemData.Price) > 0)
                {
                    itemAmount += FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(jobListItemData.Price * (1 - jobListItemData.DiscountRate / 100)));

                    itemAmount = FormatHelper.PaddingStringFormat("{0,-20}", itemAmount);
                    escCommand.OutPutToPrinter(itemAmount);
                    itemAmount = "";
                }
            }
            #endregion

            ResetFontSize(printContext, ref escCommand);

            //双道菜需求
            string tempStr4 = jobListItemData.GetPrintDescription(jobListDescriptionIndex, true);
            string tempStr5 = "";
            // The second description index is one-based, and 0 disables it. It is skipped when it
            // names the same description as the first, so index 2 selects description 1.
            if (jobListSecondDescriptionIndex > 0 && jobListDescriptionIndex != jobListSecondDescriptionIndex - 1)
            {
                tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, true);
            }
            else
            {
                tempStr5 = "";
            }

            tempStr1 = itemAmount + tempStr4;

            //餐位信息拼接在名称后
            if (!string.IsNullOrEmpty(jobListItemData.SeatNumber))
            {
                // The gap before the seat number is (PaperWidth - first line length) mod 3. For
                // example, a 12-character line gives 8 mod 3 = 2 spaces, and a 14-character line
                // gives 0.
                temp = FormatHelper.Substring(tempStr1, 0, PaperWidth);

                lineLength = PaperWidth - temp.Length;
                lineLength = lineLength % 3;
                tempStr1 = tempStr1 + FormatHelper.PaddingStringFormat("{0,-" + lineLength.ToString() + "}", "") + jobListItemData.SeatNumber;
            }

            // Descriptions wrap in 20-character chunks. For example, 45 characters print as lines
            // of 20, 20 and 5.
            temp = FormatHelper.Substring(tempStr1, 0, 20);
            L = 20;
            L = temp.Length;

            tempStr = FormatHelper.PaddingStringFormat("{0}", temp);
            tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
            escCommand.OutPutToPrinter(tempStr);

            while (tempStr1.Length > L)
            {
                temp = FormatHelper.Substring(tempStr1, L, 20);
                L = L + 20;
                tempStr = FormatHelper.PaddingStringFormat("{0}", temp);
                tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                escCommand.OutPutToPrinter(tempStr);
            }
            L = 0;
            if (tempStr4 != tempStr5 && !string.IsNullOrEmpty(tempStr5))
            {
                tempStr1 = tempStr5;
                while (tempStr1.Length > L)
                {
                    temp = FormatHelper.Substring(tempStr1, L, 20);
                    L = L + 20;
                    tempStr = FormatHelper.PaddingStringFormat("{0}", temp);
                    tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                    escCommand.OutPutToPrinter(tempStr);
                }
            }

            #region 配料打印

            // The small font allows 36 characters per special-request chunk. The regular body font
            // allows 18.
            if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
            {
                escCommand.SetBlackFontA();
                lineWidth = 36;
            }
            else
            {
                ResetFontSize(printContext, ref escCommand);
                lineWidth = 18;
            }

            if (printContext.ProfilePrintOption.PrintIngredientsOnJobList && !string.IsNullOrEmpty(jobListItemData.Ingredients))
            {
                L = 0;
                // Ingredients split on CR LF pairs into separate indented lines. These lines are
                // not wrapped further.
                tempStr1 = jobListItemData.Ingredients;
                tempStr = "";
                while (tempStr1 != null && (tempStr1.Length - 1) >= L)
                {
                    if (tempStr1[L] == '\r' && tempStr1[L + 1] == '\n')
                    {
                        if (!string.IsNullOrEmpty(tempStr))
                        {
                            if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                            {
                                temp = FormatHelper.PaddingStringFormat("    {0}", tempStr);
                                tempStr = FormatHelper.PaddingStringFormat("{0,-40}", temp);
                            }
                            else
                            {
                                temp = FormatHelper.PaddingStringFormat("  {0}", tempStr);
                                tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                            }
                            escCommand.OutPutToPrinter(tempStr);
                        }
                        tempStr = "";
                        L = L + 2;
                    }
                    else
                    {
                        tempStr += tempStr1[L];
                        L = L + 1;
                    }
                }
                if (!string.IsNullOrEmpty(tempStr))
                {
                    if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                    {
                        temp = FormatHelper.PaddingStringFormat("    {0}", tempStr);
                        tempStr = FormatHelper.PaddingStringFormat("{0,-40}", temp);
                    }
                    else
                    {
                        temp = FormatHelper.PaddingStringFormat("  {0}", tempStr);
                        tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                    }
                    escCommand.OutPutToPrinter(tempStr);
                }
            }

            #endregion

            #region 特别要求

            if (!string.IsNullOrEmpty(jobListItemData.SpecialOrder))
            {
                L = 0;
                // Special requests are prefixed ">>" and wrapped to the width chosen above, with a
                // 4-space or 2-space indent.
                tempStr1 = ">>" + jobListItemData.SpecialOrder;
                tempStr = "";
                while (tempStr1 != null && tempStr1.Length > L)
                {
                    temp = FormatHelper.Substring(tempStr1, L, lineWidth);
                    L = L + lineWidth;
                    if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                    {
                        tempStr = FormatHelper.PaddingStringFormat("    {0}", temp);
                        temp = FormatHelper.PaddingStringFormat("{0,-40}", tempStr);
                    }
                    else
                    {
                        tempStr = FormatHelper.PaddingStringFormat("  {0}", temp);
                        temp = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                    }
                    escCommand.OutPutToPrinter(temp);
                }
            }

            #endregion
        }


        //复制一份出来，出单模式不同
        private void PrintMainItemOne(PrintContext printContext, PrinterDeviceItem printer,
            JobListItemData jobListItemData, decimal copies, int JobListFormat, ref EscCommand escCommand)
        {
            // Format-13 version of PrintMainItem. It has no category headings. The quantity line
            // comes first, then the wrapped description. Instruction rows show quantity only when
            // it is not 0 or 1, and that case adds a feed at the end.
            string temp = "";
            string tempStr;
            string tempStr1;
            int lineLength;
            int L = 3;
            int lineWidth = 40;
            int jobListDescriptionIndex = printContext.ProfilePrinter.GetJobListDescription(printer.PrinterNo);
            int jobListSecondDescriptionIndex = printContext.ProfilePrinter.GetSecondJobListDescription(printer.PrinterNo);

            #region 需求变化，存在void标识但应该是负数的订单

            if (jobListItemData.Qty < 0)
            {
                tempStr = "Void";
                tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                escCommand.OutPutToPrinter(tempStr);
            }

            #endregion

            string tempStr4 = jobListItemData.GetPrintDescription(jobListDescriptionIndex, true);
            string tempStr5 = "";
            if (jobListSecondDescriptionIndex > 0 && jobListDescriptionIndex != jobListSecondDescriptionIndex - 1)
            {
                tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, true);
            }
            else
            {
                tempStr5 = "";
            }
            tempStr1 = tempStr4;

            // The quantity line starts empty. An instruction of Qty 1 without a price therefore
            // still outputs a blank line.
            tempStr = temp;

            //餐位信息拼接在名称后
            bool IsChineseString = false;
            if (!string.IsNullOrEmpty(jobListItemData.SeatNumber))
            {
                temp = FormatHelper.Substring(tempStr1, 0, PaperWidth);

                lineLength = PaperWidth - temp.Length;
                lineLength = lineLength % 3;
                tempStr1 = tempStr1 + FormatHelper.PaddingStringFormat("{0,-" + lineLength.ToString() + "}", "") + jobListItemData.SeatNumber;
            }

            decimal qty = jobListItemData.Qty;

            if (!jobListItemData.Instruction)
            {
                // With split printing each ticket stands for one unit, so main rows show "1 X"
                // whatever their quantity.
                if (printContext.ProfilePrintOption.SplitPrintMultiOrdered)
                {
                    qty = 1;
                }
                //商品行，打印数量
                if (jobListItemData.Scalable && jobListItemData.ManuallyEnterWeight)
                {
                    tempStr = FormatHelper.PaddingStringFormat("# {0} X", qty.ToString("0.###"));
                }
                else
                {
                    tempStr = FormatHelper.PaddingStringFormat("{0} X", qty.ToString("0.###"));
                }
            }
            else
            {
                //指引行，除非设置打印数量
                if (printContext.ProfilePrintOption.PrintCopiesQtyOnJobList || printContext.ProfilePrintOption.SplitPrintMultiOrdered)
                {
                    // copies is the parent's quantity. For example, an instruction of Qty 4 under
                    // a parent of 2 shows "2 X".
                    qty = jobListItemData.Qty / copies;
                }

                if (Math.Abs(jobListItemData.Qty) != 0 && Math.Abs(jobListItemData.Qty) != 1)
                {
                    //只有数量不是0和1时才打印X
                    tempStr = FormatHelper.PaddingStringFormat("{0} X", qty.ToString("0.###"));
                    IsChineseString = true;
                }
            }

            //打印数量和价格（厨房单打印的）
            if (printContext.ProfilePrintOption.PrintPriceOnJobList && Math.Abs(jobListItemData.Qty) > 0 && Math.Abs(jobListItemData.Price) > 0)
            {
                tempStr += FormatHelper.PaddingStringFormat(" {0}", FormatHelper.FormatCurrency(jobListItemData.Price * (1 - jobListItemData.DiscountRate / 100)));
            }
            escCommand.OutPutToPrinter(tempStr);

            temp = FormatHelper.Substring(tempStr1, 0, 20);
            L = 20;
            L = temp.Length;

            tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
            escCommand.OutPutToPrinter(tempStr);

            while (tempStr1.Length > L)
            {
                temp = FormatHelper.Substring(tempStr1, L, 20);
                L = L + 20;
                tempStr = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                escCommand.OutPutToPrinter(tempStr);
            }
            L = 0;
            if (tempStr4 != tempStr5 && !string.IsNullOrEmpty(tempStr5))
            {
                // When the first description is non-empty, the second is re-fetched with false as
                // the flag. When the first is empty, the flag stays true.
                if (tempStr4 == null || tempStr4.Length == 0)
                {
                    tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, true);
                }
                else
                {
                    tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, false);
                }

                tempStr1 = tempStr5;
                while (tempStr1.Length > L)
                {
                    temp = FormatHelper.Substring(tempStr1, L, 20);
                    L = L + 20;
                    tempStr = FormatHelper.PaddingStringFormat("{0}", temp);
                    tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                    escCommand.OutPutToPrinter(tempStr);
                }
            }

            #region 特别要求

            if (!string.IsNullOrEmpty(jobListItemData.SpecialOrder))
            {
                L = 0;
                tempStr1 = ">>" + jobListItemData.SpecialOrder;
                tempStr = "";
                while (tempStr1 != null && tempStr1.Length > L)
                {
                    // Special-request chunks here are always 40 characters, whatever the font
                    // option. Only the indent and pad width follow the option.
                    temp = FormatHelper.Substring(tempStr1, L, lineWidth);
                    L = L + lineWidth;
                    if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                    {
                        tempStr = FormatHelper.PaddingStringFormat("    {0}", temp);
                        temp = FormatHelper.PaddingStringFormat("{0,-40}", tempStr);
                    }
                    else
                    {
                        tempStr = FormatHelper.PaddingStringFormat("  {0}", temp);
                        temp = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                    }
                    escCommand.OutPutToPrinter(temp);
                }
            }

            #endregion

            if (IsChineseString) escCommand.AddFeed(1);
        }

        #endregion

        #region PrintMainItemLabel

        /// <summary>
        /// Prints one row on a label, wrapping every text to LineWidth, the label's local
        /// PaperWidth, instead of the fixed 20. Set rows with a quantity other than 1 get a prefix
        /// such as "2x ", using decimal's default formatting.
        /// </summary>
        private void PrintMainItemLabel(PrintContext printContext, PrinterDeviceItem printer,
        JobListItemData jobListItemData, int LineWidth, ref EscCommand escCommand)
        {
            string temp;
            string tempStr;
            string tempStr1;
            int L;
            int jobListDescriptionIndex = printContext.ProfilePrinter.GetJobListDescription(printer.PrinterNo);
            int jobListSecondDescriptionIndex = printContext.ProfilePrinter.GetSecondJobListDescription(printer.PrinterNo);

            string tempStr4 = jobListItemData.GetPrintDescription(jobListDescriptionIndex, true);
            string tempStr5 = "";
            if (jobListSecondDescriptionIndex > 0 && jobListDescriptionIndex != jobListSecondDescriptionIndex)
            {
                tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, true);
            }
            else
            {
                tempStr5 = "";
            }
            tempStr1 = tempStr4;
            if (jobListItemData.Condition == ItemConditionEnum.SET_ITEM)
            {
                //隔离开修改，为标签添加商品数量
                decimal tempQty = jobListItemData.Qty;
                if (tempQty != 1)
                {
                    tempStr1 = tempQty.ToString() + "x " + tempStr1;
                }

            }

            //下面的主要在标签纸上打印
            temp = FormatHelper.Substring(tempStr1, 0, LineWidth);
            L = temp.Length;

            tempStr = FormatHelper.PaddingStringFormat("{0,-" + LineWidth.ToString() + "}", temp);
            escCommand.OutPutToPrinter(tempStr);

            // Wraps at LineWidth. For example, width 26 and a 60-character name give lines of 26,
            // 26 and 8.
            while (tempStr1.Length > L)
            {
                temp = FormatHelper.Substring(tempStr1, L, LineWidth);
                L = L + LineWidth;
                tempStr = FormatHelper.PaddingStringFormat("{0,-" + LineWidth.ToString() + "}", temp);
                escCommand.OutPutToPrinter(tempStr);
            }
            L = 0;
            if (tempStr4 != tempStr5 && !string.IsNullOrEmpty(tempStr5))
            {
                tempStr1 = tempStr5;
                while (tempStr1.Length > L)
                {
                    temp = FormatHelper.Substring(tempStr1, L, LineWidth);
                    L = L + LineWidth;
                    tempStr = FormatHelper.PaddingStringFormat("{0}", temp);
                    tempStr = FormatHelper.PaddingStringFormat("{0,-" + LineWidth.ToString() + "}", tempStr);
                    escCommand.OutPutToPrinter(tempStr);
                }
            }

            #region 特别要求

            if (!string.IsNullOrEmpty(jobListItemData.SpecialOrder))
            {
                L = 0;
                // Special requests are wrapped to LineWidth, then indented by two spaces and
                // padded back to LineWidth.
                tempStr1 = ">>" + jobListItemData.SpecialOrder;
                while (tempStr1 != null && tempStr1.Length > L)
                {
                    temp = FormatHelper.Substring(tempStr1, L, LineWidth);
                    L = L + LineWidth;
                    tempStr = FormatHelper.PaddingStringFormat("  {0}", temp);
                    tempStr = FormatHelper.PaddingStringFormat("{0,-" + LineWidth.ToString() + "}", tempStr);
                    escCommand.OutPutToPrinter(tempStr);
                }
            }
            #endregion
        }


        //复制一份出来，出单模式不同
        private void PrintInstructionItem(PrintContext printContext, PrinterDeviceItem printer,
            JobListItemData jobListItemData, decimal mainCopies, ref EscCommand escCommand)
        {
            // Classic-layout instruction line. It is indented and sized by the small-font option,
            // with a quantity line only when needed, and is followed by a blank line if a quantity
            // line was printed.
            string temp;
            string tempStr;
            int lineLength;

            if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
            {
                escCommand.SetBlackFontA();
                lineLength = 36;
            }
            else
            {
                ResetFontSize(printContext, ref escCommand);
                lineLength = 18;
            }

            //商品行，打印数量
            decimal qty = jobListItemData.Qty;
            // With PrintCopiesQtyOnJobList, the instruction quantity is shown per parent unit. For
            // example, 6 under a parent of 3 shows "2 X".
            if (printContext.ProfilePrintOption.PrintCopiesQtyOnJobList)
            {
                qty = jobListItemData.Qty / mainCopies;
            }

            bool printSmallFontedItem = false;
            // The quantity line appears when the quantity is neither 0 nor 1, or when a price will
            // be shown.
            if ((Math.Abs(jobListItemData.Qty) != 0 && Math.Abs(jobListItemData.Qty) != 1) || (printContext.ProfilePrintOption.PrintPriceOnJobList && Math.Abs(jobListItemData.Qty) > 0 && Math.Abs(jobListItemData.Price) > 0))
            {
                tempStr = FormatHelper.PaddingStringFormat("  {0} X", qty.ToString("0.###"));

                //打印数量和价格（厨房单打印的）
                if (printContext.ProfilePrintOption.PrintPriceOnJobList && Math.Abs(jobListItemData.Qty) > 0 && Math.Abs(jobListItemData.Price) > 0)
                {
                    tempStr += FormatHelper.PaddingStringFormat("  {0}", FormatHelper.FormatCurrency(jobListItemData.Price * (1 - jobListItemData.DiscountRate / 100)));
                }

                if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                {
                    tempStr = FormatHelper.PaddingStringFormat("{0,-40}", tempStr);
                }
                else
                {
                    tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                }
                escCommand.OutPutToPrinter(tempStr);

                printSmallFontedItem = true;
            }

            // The first description is wrapped to 18 or 36 characters per line.
            temp = jobListItemData.GetPrintDescription(printContext.ProfilePrinter.GetJobListDescription(printer.PrinterNo), true);
            tempStr = FormatHelper.Substring(temp, 0, lineLength);
            int L = lineLength;

            if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
            {
                tempStr = FormatHelper.PaddingStringFormat("    {0}", tempStr);
                tempStr = FormatHelper.PaddingStringFormat("{0,-40}", tempStr);
            }
            else
            {
                tempStr = FormatHelper.PaddingStringFormat("  {0}", tempStr);
                tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
            }
            escCommand.OutPutToPrinter(tempStr);

            while (temp.Length > L)
            {
                tempStr = FormatHelper.Substring(temp, L, lineLength);
                L = L + lineLength;

                if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                {
                    tempStr = FormatHelper.PaddingStringFormat("    {0}", tempStr);
                    tempStr = FormatHelper.PaddingStringFormat("{0,-40}", tempStr);
                }
                else
                {
                    tempStr = FormatHelper.PaddingStringFormat("  {0}", tempStr);
                    tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                }
                escCommand.OutPutToPrinter(tempStr);
            }

            L = 0;

            int jobListDescriptionIndex = printContext.ProfilePrinter.GetJobListDescription(printer.PrinterNo);
            int jobListSecondDescriptionIndex = printContext.ProfilePrinter.GetSecondJobListDescription(printer.PrinterNo);

            string tempStr4 = jobListItemData.GetPrintDescription(jobListDescriptionIndex, true);
            string tempStr5 = "";
            if (jobListSecondDescriptionIndex > 0 && jobListDescriptionIndex != jobListSecondDescriptionIndex - 1)
            {
                tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, true);
            }
            else
            {
                tempStr5 = "";
            }

            // The second description follows the same rules as in PrintMainItemOne: one-based
            // index, skipped when it equals the first.
            if (tempStr4 != tempStr5 && !string.IsNullOrEmpty(tempStr5))
            {
                if (tempStr4 == null || tempStr4.Length == 0)
                {
                    tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, true);
                }
                else
                {
                    tempStr5 = jobListItemData.GetPrintDescription(jobListSecondDescriptionIndex - 1, false);
                }

                temp = tempStr5;
                while (temp.Length > L)
                {
                    tempStr = FormatHelper.Substring(temp, L, lineLength);
                    L = L + lineLength;

                    if (printContext.ProfilePrintOption.PrintSmallFontForInstructionItemOnJobList)
                    {
                        tempStr = FormatHelper.PaddingStringFormat("    {0}", tempStr);
                        tempStr = FormatHelper.PaddingStringFormat("{0,-40}", tempStr);
                    }
                    else
                    {
                        tempStr = FormatHelper.PaddingStringFormat("  {0}", tempStr);
                        tempStr = FormatHelper.PaddingStringFormat("{0,-20}", tempStr);
                    }
                    escCommand.OutPutToPrinter(tempStr);
                }
            }

            if (printSmallFontedItem) escCommand.OutPutToPrinter(" ");
        }

        #endregion

        #region PrintJobListFoot

        /// <summary>
        /// Closes a classic ticket with notes at the foot, discount and total, online number,
        /// customer, operator, print time and the manual-weight note. It then feeds and does a
        /// partial cut. Total is the discounted sum gathered while printing items.
        /// </summary>
        private void PrintJobListFoot(PrintContext printContext, JobListHeadData jobListHeadData,
            decimal Total, int pageCounter, ref EscCommand escCommand, IEnumerable<JobListItemData> printList)
        {
            ResetFontSize(printContext, ref escCommand);
            escCommand.OutPutToPrinter(LineStr);

            //尾部的备注打印
            if (printContext.ProfilePrintFormat.NotesAtJobListPosition == 1 && !string.IsNullOrEmpty(jobListHeadData.Notes))
            {
                escCommand.OutPutToPrinter(jobListHeadData.Notes);
                escCommand.OutPutToPrinter(LineStr);
            }


            string temp;
            if (printContext.ProfilePrintOption.PrintPriceOnJobList)
            {
                // Discount prints only when its size is at least 0.01. The total line always
                // prints while price printing is on.
                if (Math.Abs(jobListHeadData.DollarDiscount) >= 0.01M)
                {
                    temp = "Discount: " + jobListHeadData.DollarDiscount.ToString("f2");

                    temp = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                    escCommand.OutPutToPrinter(temp);
                }
                temp = "Total: " + FormatHelper.FormatCurrency(Total);
                temp = FormatHelper.PaddingStringFormat("{0,-20}", temp);
                escCommand.OutPutToPrinter(temp);
                escCommand.OutPutToPrinter(LineStr);
            }
            escCommand.SetBlackFontA();

            // printFirst records whether any online or customer line was written, so the separator
            // line appears only after them.
            bool printFirst = false;

            //在尾部增加在线订单引用
            if (printContext.ProfilePrintOption.PrintOnlineNoOnJobList)
            {
                var onlineOrder = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(jobListHeadData.OrderNo);
                if (onlineOrder != null)
                {
                    temp = "Online No: " + onlineOrder.OnlineOrderId;
                    escCommand.OutPutToPrinter(temp);

                    printFirst = true;
                }
            }

            if (printContext.ProfilePrintOption.PrintCustomerNameOnJobList)
            {
                if (!string.IsNullOrEmpty(jobListHeadData.CustomerName))
                {
                    escCommand.SetBlackFontB();
                    escCommand.OutPutToPrinter(jobListHeadData.CustomerName);
                    printFirst = true;
                }
                if (jobListHeadData.OrderKind == (int)BillKindEnum.PhoneOrder)
                {
                    escCommand.SetBlackFontA();
                    if (!string.IsNullOrEmpty(jobListHeadData.CustomerTelephone))
                    {
                        escCommand.OutPutToPrinter(jobListHeadData.CustomerTelephone);
                        printFirst = true;
                    }
                }
            }
            if (printFirst)
            {
                ResetFontSize(printContext, ref escCommand);
                escCommand.OutPutToPrinter(LineStr);
            }

            escCommand.SetBlackFontB();

            if (printContext.ProfilePrintOption.PrintOpNameOnJobList)
            {
                // @獲取結算操作員名
                string op = jobListHeadData.BalanceOpName;
                // The job's OpName replaces the settling operator only on copies or PrintAll jobs.
                if (pageCounter > 0 || printContext.PrintJob.PrintAll)
                {
                    if (!string.IsNullOrEmpty(printContext.PrintJob.OpName))
                    {
                        op = printContext.PrintJob.OpName;
                    }
                }

                escCommand.OutPutToPrinter(op);
            }
            // Print time comes from DateUtils.LocalTime. The format-13 footer uses DateTime.Now
            // instead.
            if (printContext.ProfilePrintFormat.JobListTimeFormat == 0)
            {
                temp = "Print: " + DateUtils.LocalTime.ToString("HH:mm:ss");
            }
            else
            {
                temp = "Print: " + DateUtils.LocalTime.ToString("h:mm:ss tt");
            }
            escCommand.OutPutToPrinter(temp);

            // Only rows that passed this printer's filter can trigger the manual-weight note here.
            if (printList.Any(x => x.Scalable == true && x.ManuallyEnterWeight == true))
            {
                escCommand.SetBlackFontA();
                temp = "# Weight quantity is manually entered.";
                escCommand.OutPutToPrinter(temp);
            }

            escCommand.SetBlackFontA();
            escCommand.AddFeed(escCommand.FeedLines);

            escCommand.AddFeedPaperCutPartial();
        }
        #endregion

        #region ResetFontSize

        /// <summary>
        /// Restores the body font chosen by JobListFontSize: 0 selects font B, and any other value
        /// selects font C. Helpers call it after switching to bold or small fonts.
        /// </summary>
        private void ResetFontSize(PrintContext printContext, ref EscCommand escCommand)
        {
            if (printContext.ProfilePrintFormat.JobListFontSize == 0)
            {
                escCommand.SetBlackFontB();
            }
            else
            {
                escCommand.SetBlackFontC();
            }
        }
        #endregion

        /// <summary>
        /// Twenty characters, matching the 20-column width used for classic tickets.
        /// </summary>
        private string LineStr = "====================";
        /// <summary>
        /// Used as every description of the placeholder menu entries made for "----" hold rows.
        /// </summary>
        private string LineHoldStr = "--------HOLD--------";
        /// <summary>
        /// Used by the title block, format 13 and the seat-number spacing. The label branch
        /// declares its own local width instead.
        /// </summary>
        private int PaperWidth = 20;

        /// <summary>
        /// The last heading printed by PrintMainItem. PrintOutPro clears it at the start of each
        /// copy.
        /// </summary>
        private string Category = "";
    }
}
