/*
 * Builds a check list for an order as ESC printer commands and marks the printed items afterwards.
 * Print finds the check list printer, creates an EscCommand from the device settings and calls
 * PrintConfirmedOrder. That method loads the order by the job's business number, fills a
 * CheckListHeadData and filters the order items by the job and profile options. It turns the
 * remaining items into CheckListItemData through BuildOrderItemData and renders them with
 * PrintOutPro into the shared EscCommand. When there is no order, or no item is left after
 * filtering, Print returns a no-print result. AfterPrinted hands the job's business number and
 * attachment to OrderService.UpdateCheckListPrinted.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.CheckList
{
    
    public class CheckListPrintExecutor: IPrintExecutor
    {
        /// <summary>
        /// OrderService supplies the order to render and records printed items after printing. Both
        /// services are injected as properties and must be set before Print or AfterPrinted is
        /// called.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public IMenuItemService MenuItemService { get; set; }
        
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
        /// 文本打印
        /// </summary>
        /// <param name="printContext"></param>
        /// <returns></returns>
        public PrintBuildResult Print(PrintContext printContext)
        {
            // The printer comes from GetDefaultCheckListPrinter with no machine argument. Without
            // one, no command is built and the NotConfigPrinter message is returned.
            var defaultPrinter = printContext.GetDefaultCheckListPrinter();
            if (defaultPrinter == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NotConfigPrinter));
            }
            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, defaultPrinter.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            // PrintConfirmedOrder appends to escCommand and returns false when there is nothing to
            // print; that false is turned into the NotFoundOrderToPrint result below.
            var confirmedOrderDataBody = PrintConfirmedOrder(printContext, ref escCommand);
            if (confirmedOrderDataBody)
            {
                return new PrintBuildResult()
                {
                    PrintJobId = printContext.PrintJob.JobId,
                    JobKind = printContext.PrintJob.JobKind
                }.AddItem(
                    defaultPrinter, escCommand, 1);
            }
            else
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.NotFoundOrderToPrint));
            }
        }

        /// <summary>
        /// 打印后执行
        /// </summary>
        /// <param name="printJob"></param>
        public void AfterPrinted(PrintJob printJob)
        {
            // BusinessAttach is passed through unchanged. PrintConfirmedOrder reads the same value
            // as a comma-separated list of selected item IDNo values.
            OrderService.UpdateCheckListPrinted(printJob.BusinessNo, printJob.BusinessAttach);
        }   

        /// <summary>
        /// 打印已确认点单
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="escCommand"></param>
        /// <returns></returns>
        public bool PrintConfirmedOrder(PrintContext printContext, ref EscCommand escCommand)
        {           
            var orderHead = OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            if (orderHead == null)
            {
                // A missing order returns false before anything is written to escCommand.
                return false;
            }
            //订单头数据
            var checkListHeadData = new CheckListHeadData();
            // The header label depends on the bill kind. For any bill kind not listed here,
            // TableNo stays unset and PrintOutPro skips that line.
            switch (orderHead.BillKind)
            {
                case BillKindEnum.TableService:
                    {
                        // Team tables take precedence over the single table number, and all spaces
                        // are removed, so "5, 6" prints as "Table:  5,6".
                        var tableNo = string.IsNullOrEmpty(orderHead.TeamTables) ? orderHead.TableNo : orderHead.TeamTables;
                        checkListHeadData.TableNo = "Table:  " + tableNo.Replace(" ", "");
                    }
                    break;
                case BillKindEnum.QuickSale:
                    checkListHeadData.TableNo = "Quick Sale";
                    break;
                case BillKindEnum.PhoneOrder:
                    // Delivery is tested first, so a delivery order is labelled Delivery whatever
                    // its OrderType. Otherwise PhoneOrderPickUp gives Pick Up and any other type
                    // gives Take Away.
                    if (orderHead.Delivery)
                    {
                        checkListHeadData.TableNo = "Delivery";
                    }
                    else if (orderHead.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                    {
                        checkListHeadData.TableNo = "Pick Up";
                    }
                    else
                    {
                        checkListHeadData.TableNo = "Take Away";
                    }
                    break;
            }
            checkListHeadData.OrderNo = orderHead.OrderNo;
            checkListHeadData.ServicePerson = orderHead.ServicePerson;
            checkListHeadData.OrderDate = orderHead.OrderDate.ToString("dd/MM/yyyy");
            // Telephone is always empty here, so PrintOutPro never prints its Telephone line for
            // orders built by this method. The customer's number travels separately in
            // CustomerTelephone.
            checkListHeadData.Telephone = "";
            checkListHeadData.CustomerTelephone = orderHead.CustomerTelephone;
            checkListHeadData.CustomerName = orderHead.CustomerName;
            checkListHeadData.CustomerAddress = orderHead.CustomerAddress;
            checkListHeadData.Notes = orderHead.Notes;
            checkListHeadData.MachineID = orderHead.MachineID;
            checkListHeadData.Channel = orderHead.Channel;
            checkListHeadData.ChannelOrderDisplayId = orderHead.ChannelOrderDisplayId;
            // A null DueTime stays null, and PrintOutPro then leaves out the whole due-time block.
            if (orderHead.DueTime != null)
            {
                checkListHeadData.DueTime = orderHead.DueTime.Value;
            }
            else
            {
                checkListHeadData.DueTime = null;
            }
            // OrderType is stored as an int, which PrintOutPro compares against OrderTypeEnum
            // values cast to int.
            checkListHeadData.OrderType = Convert.ToInt32(orderHead.OrderType);

            IList<OrderItem> selectOrderItems = orderHead.OrderItems;
            // Items already marked CheckListPrinted are dropped when the job is not print-all or
            // the profile prints only new items. A reprint skips this filter and keeps every item.
            if (!printContext.PrintJob.PrintAll || printContext.ProfilePrintOption.OnlyPrintNewItemOnCheckList)
            {
                //选定项时打印
                if (!printContext.PrintJob.IsReprint)
                {
                    selectOrderItems = selectOrderItems.Where(x => !x.CheckListPrinted).ToList();
                }
            }
            //菜品按照顺序打印
            if (printContext.ProfilePrintFormat.CheckListFormat == CheckListFormatEnum.Simple)
            {
                // The Simple format removes instruction items and sorts the rest by IDNo. Other
                // formats keep the order's own item sequence and its instructions.
                selectOrderItems = selectOrderItems.Where(x => !x.IsInstruction()).OrderBy(x => x.IDNo).ToList();
            }

            // First the items whose IDNo string equals one of the comma-separated ids are found.
            // The list then keeps only items whose ParentSerialNo matches a selected item's
            // SerialNo. For example, ids "12" picks item 12 with SerialNo 3, and every item with
            // ParentSerialNo 3 remains. An item survives only through this parent link, and ids
            // are compared as exact strings.
            if (!string.IsNullOrEmpty(printContext.PrintJob.BusinessAttach))
            {
                //选中菜品
                var ids = printContext.PrintJob.BusinessAttach.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var selectOrder = selectOrderItems.Where(x => ids.Any(y => y == x.IDNo.ToString())).ToList();
                //打印选中菜品时,把所有相关的企业服务和套餐等子项带出来
                selectOrderItems = selectOrderItems.Where(x => selectOrder.Any(y => y.SerialNo == x.ParentSerialNo)).ToList();
            }

            // An empty selection returns false and leaves escCommand untouched, which Print
            // reports as nothing to print.
            if (selectOrderItems.Count > 0)
            {
                //订单明细 
                var orderItemDataBody = BuildOrderItemData(printContext, selectOrderItems);
                PrintOutPro(printContext, checkListHeadData, orderItemDataBody, ref escCommand);
                return true;
            }
            else
            {
                return false;
            }
        }       

        /// <summary>
        /// 构建订单数据
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="orderItems"></param>
        /// <returns></returns>
        public IList<CheckListItemData> BuildOrderItemData(PrintContext printContext, IList<OrderItem> orderItems)
        {
            // Menu data for all item codes is fetched in one ListByItemCodes call, and one
            // CheckListItemData is produced per order item in input order. The profile's
            // CheckListDescription chooses the two description lines. A Multiple item adds the
            // sub-description for its selected price, and the item's Condition text is put in
            // front.
            IList<CheckListItemData> result = new List<CheckListItemData>();

            string lineOfDescription1 = "";
            string lineOfDescription2 = "";
            var menuItems = MenuItemService.ListByItemCodes(orderItems.Select(x => x.ItemCode).ToList());
            foreach (OrderItem orderItem in orderItems)
            {
                // An item with no matching menu entry gets empty descriptions but is still added,
                // so its quantity and price still count toward the printed total.
                var menuItem = menuItems.FirstOrDefault(x => x.ItemCode == orderItem.ItemCode);
                if (menuItem != null)
                {
                    //打印描述
                    switch (printContext.ProfilePrintFormat.CheckListDescription)
                    {
                        case DescriptionTypeEnum.Description1:
                            lineOfDescription1 = menuItem.Description1;
                            lineOfDescription2 = "";
                            break;
                        // Description2 falls back to Description1 when it is empty, and the second
                        // line is cleared.
                        case DescriptionTypeEnum.Description2:
                            if (!string.IsNullOrEmpty(menuItem.Description2))
                            {
                                lineOfDescription1 = menuItem.Description2;
                            }
                            else
                            {
                                lineOfDescription1 = menuItem.Description1;
                            }
                            lineOfDescription2 = "";
                            break;
                        case DescriptionTypeEnum.Description1AndDescription2:
                            lineOfDescription1 = menuItem.Description1;
                            lineOfDescription2 = menuItem.Description2;
                            break;
                    }
                    //拼接多份描述
                    var subDescription = "";
                    // For a Multiple item, PriceSelect Price1 to Price4 picks SubDescription
                    // through SubDescription3, appended after a slash. For example, "Pizza" with
                    // "Large" becomes "Pizza/Large". The second line is extended only when it is
                    // non-empty.
                    if (menuItem.Multiple)
                    {
                        switch (orderItem.PriceSelect)
                        {
                            case (int)OrderItemPriceSelectEnum.Price1:
                                subDescription = menuItem.SubDescription;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price2:
                                subDescription = menuItem.SubDescription1;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price3:
                                subDescription = menuItem.SubDescription2;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price4:
                                subDescription = menuItem.SubDescription3;
                                break;
                        }
                        if (!string.IsNullOrEmpty(subDescription))
                        {
                            lineOfDescription1 = lineOfDescription1 + "/" + subDescription;
                            if (!string.IsNullOrEmpty(lineOfDescription2))
                            {
                                lineOfDescription2 = lineOfDescription2 + "/" + subDescription;
                            }
                        }
                    }
                    // The condition text is put in front of the first line always, and in front of
                    // the second line only when that line is present.
                    lineOfDescription1 = orderItem.Condition.ToDescription() + lineOfDescription1;
                    if (!string.IsNullOrEmpty(lineOfDescription2))
                    {
                        lineOfDescription2 = orderItem.Condition.ToDescription() + lineOfDescription2;
                    }
                }
                else
                {
                    lineOfDescription1 = "";
                    lineOfDescription2 = "";
                }
                CheckListItemData checkListItemData = new CheckListItemData()
                {
                    Code = orderItem.ItemCode,
                    Qty = orderItem.Qty,
                    Price = orderItem.Price,
                    Discount = orderItem.Discount,
                    Description1 = (lineOfDescription1),
                    Description2 = (lineOfDescription2),
                    SpecialOrder = orderItem.SpecialOrder,
                    IDNo = orderItem.IDNo,
                    Instruction = false
                };
                // Instruction comes from IsInstruction. PrintOutPro uses it to choose the red-font
                // layout for the item.
                checkListItemData.Instruction = orderItem.IsInstruction();
                result.Add(checkListItemData);
            }
            return result;
        }
        
        /// <summary>
        /// 构建订单数据
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="holdItems"></param>
        /// <returns></returns>
        public IList<CheckListItemData> BuildHoldItemData(PrintContext printContext, IList<HoldItem> holdItems)
        {
            // Performs the same conversion as BuildOrderItemData, but for HoldItem input; IDNo is
            // taken from the hold item's ID.
            IList<CheckListItemData> result = new List<CheckListItemData>();

            string lineOfDescription1 = "";
            string lineOfDescription2 = "";
            var menuItems = MenuItemService.ListByItemCodes(holdItems.Select(x => x.ItemCode).ToList());
            foreach (HoldItem holdItem in holdItems)
            {
                var menuItem = menuItems.FirstOrDefault(x => x.ItemCode == holdItem.ItemCode);
                if (menuItem != null)
                {
                    //打印描述
                    switch (printContext.ProfilePrintFormat.CheckListDescription)
                    {
                        case DescriptionTypeEnum.Description1:
                            lineOfDescription1 = menuItem.Description1;
                            lineOfDescription2 = "";
                            break;
                        case DescriptionTypeEnum.Description2:
                            if (!string.IsNullOrEmpty(menuItem.Description2))
                            {
                                lineOfDescription1 = menuItem.Description2;
                            }
                            else
                            {
                                lineOfDescription1 = menuItem.Description1;
                            }
                            lineOfDescription2 = "";
                            break;
                        case DescriptionTypeEnum.Description1AndDescription2:
                            lineOfDescription1 = menuItem.Description1;
                            lineOfDescription2 = menuItem.Description2;
                            break;
                    }
                                   
                    //拼接多份描述
                    var subDescription = "";
                    if (menuItem.Multiple)
                    {
                        switch (holdItem.PriceSelect)
                        {
                            case (int)OrderItemPriceSelectEnum.Price1:
                                subDescription = menuItem.SubDescription;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price2:
                                subDescription = menuItem.SubDescription1;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price3:
                                subDescription = menuItem.SubDescription2;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price4:
                                subDescription = menuItem.SubDescription3;
                                break;
                        }

                        if (!string.IsNullOrEmpty(subDescription))
                        {
                            lineOfDescription1 = lineOfDescription1 + "/" + subDescription;
                            if (!string.IsNullOrEmpty(lineOfDescription2))
                            {
                                lineOfDescription2 = lineOfDescription2 + "/" + subDescription;
                            }
                        }
                    }
                    lineOfDescription1 = holdItem.Condition.ToDescription() + lineOfDescription1;
                    if (!string.IsNullOrEmpty(lineOfDescription2))
                    {
                        lineOfDescription2 = holdItem.Condition.ToDescription() + lineOfDescription2;
                    }
                }
                else
                {
                    lineOfDescription1 = "";
                    lineOfDescription2 = "";
                }
                CheckListItemData checkListItemData = new CheckListItemData()
                {
                    Code = holdItem.ItemCode,
                    Qty = holdItem.Qty,
                    Price = holdItem.Price,
                    Discount = holdItem.Discount,
                    Description1 = (lineOfDescription1),
                    Description2 = (lineOfDescription2),
                    SpecialOrder = holdItem.SpecialOrder,
                    IDNo = holdItem.ID,
                    Instruction = false
                };
                checkListItemData.Instruction = holdItem.IsInstruction();
                result.Add(checkListItemData);
            }
            return result;
        }

        /// <summary>
        /// 打印点菜单（CLA/k30）
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="headData"></param>
        /// <param name="listItemDatas"></param>
        /// <param name="escCommand"></param>
        /// <returns></returns>
        public void PrintOutPro(PrintContext printContext, CheckListHeadData headData, IList<CheckListItemData> listItemDatas, ref EscCommand escCommand)
        {
            string bufferWork;
            string lineOfBufferWorkDescription1,lineOfBufferWorkDescription2;

            // With a line length of 20, each separator is 20 '=' or '-' characters. Descriptions
            // are cut into 16-character pieces so that a four-column quantity or a two-space
            // indent fits beside them.
            int lineLength = 20;    //行长度
            string lineOfASCII = "";
            string lineOfASCII2 = "";
            decimal grossTotal = 0.0M;
            for (int i = 1; i <= lineLength; i++)
            {
                lineOfASCII += "=";
                lineOfASCII2 += "-";
            }

            escCommand.SetBlackFontB();

            //(一)头部
            string formatOfTitle = "{0,-" + ((lineLength - 10) / 2).ToString() + "}{1}";
            // (20 - 10) / 2 = 5 gives "{0,-5}{1}", so five spaces come before the ten-character
            // "CHECK LIST", centring it on the 20-column line.
            bufferWork = FormatHelper.PaddingStringFormat(formatOfTitle, "", "CHECK LIST");
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter(bufferWork);
            escCommand.OutPutToPrinter(lineOfASCII);

            //头部订单号
            if (!printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
            {
                //只打印后四位订单号(Orders prior quote full order numbers (last 4 digits)
                bufferWork = "#" + headData.OrderNo.Substring(6, 4) + "     " + headData.OrderDate;
            }
            else
            {
                //只打印后三位订单号(Orders after quote sequential with next day reset (last 3 digits)
                int x = Convert.ToInt32(headData.OrderNo.Substring(7, 3));
                // The three digits read above are reduced modulo 100, with 0 mapped to 100, and
                // padded to three places: 123 prints as "#023" and 200 as "#100". The other branch
                // prints characters 6 to 9 of OrderNo instead. Both branches need OrderNo to be at
                // least ten characters long.
                x = x % 100; if (x == 0) x = 100;
                bufferWork = "#" + x.ToString().PadLeft(3, '0') + "     " + headData.OrderDate;
            }
            escCommand.OutPutToPrinter(bufferWork);

            if (!string.IsNullOrEmpty(headData.TableNo))
            {
                escCommand.OutPutToPrinter(headData.TableNo);
            }

            if (!string.IsNullOrEmpty(headData.Telephone))
            {
                escCommand.OutPutToPrinter(headData.Telephone);
            }

            //原始订单号
            if (headData.MachineID.Equals("UBER") || headData.MachineID.Equals("EASI") || headData.MachineID.Equals("Deliverect"))
            {
                // For orders whose MachineID is one of the three listed sources, the channel name
                // and the channel's order display ID are printed.
                bufferWork = headData.Channel + ": " + headData.ChannelOrderDisplayId;
                escCommand.OutPutToPrinter(bufferWork);
            }

            bufferWork = "Staff:  " + FormatHelper.PaddingStringFormat("{0}", headData.ServicePerson);
            escCommand.OutPutToPrinter(bufferWork);
            escCommand.OutPutToPrinter(lineOfASCII);

            //增加时间显示
            if (headData.DueTime.HasValue)
            {
                // A due date of 01/01/1900 is treated as having no due time, and the block is
                // skipped. The label follows OrderType and falls back to "Due Time: ".
                if (headData.DueTime.Value.ToString("dd/MM/yyyy") != "01/01/1900")
                {

                    var lblDue = "Due Time: ";
                    if (headData.OrderType == (int)OrderTypeEnum.PhoneOrderDelivery)
                    {
                        lblDue = "Delivery Time: ";
                    }
                    else if (headData.OrderType == (int)OrderTypeEnum.PhoneOrderPickUp)
                    {
                        lblDue = "Pick Up Time: ";
                    }
                    else if (headData.OrderType == (int)OrderTypeEnum.PhoneOrderTakeaway)
                    {
                        lblDue = "Take Away Time: ";
                    }
                    else if (headData.OrderType == (int)OrderTypeEnum.TableServiceDineIn)
                    {
                        lblDue = "Dine-In Time: ";
                    }
                    else if (headData.OrderType == (int)OrderTypeEnum.QuickSaleTakeaway)
                    {
                        lblDue = "Quick Sale Time: ";
                    }
                    bufferWork = lblDue;

                    escCommand.OutPutToPrinter(bufferWork);
                    //12/24小时制
                    if (printContext.ProfilePrintFormat.JobListTimeFormat == 0)
                    {
                        // JobListTimeFormat 0 selects 24-hour time; any other value selects
                        // 12-hour time with AM/PM, so 14:30 prints as 2:30 PM.
                        bufferWork = headData.DueTime.Value.ToString("yyyy-MM-dd HH:mm");
                    }
                    else
                    {
                        bufferWork = headData.DueTime.Value.ToString("yyyy-MM-dd h:mm tt");
                    }
                    escCommand.OutPutToPrinter(bufferWork);
                    escCommand.OutPutToPrinter(lineOfASCII);
                }
            }
            //(二)明细
            foreach (CheckListItemData checkListItemData in listItemDatas)
            {
                // An item whose Code is "----" is drawn as a dash separator and adds nothing to
                // the total.
                if (checkListItemData.Code == "----")
                {
                    escCommand.OutPutToPrinter(lineOfASCII2);
                    continue;
                }
                // Each item adds Qty × Price × (1 − Discount / 100), with Discount as a
                // percentage: 2 × 10.00 at 15 gives 17.00. Instruction items are included in the
                // sum.
                grossTotal += checkListItemData.Qty * checkListItemData.Price * (1.00M - checkListItemData.Discount / 100M);

                // For a normal item, the quantity is formatted with "0.###" (1.5 stays 1.5, 2
                // prints as 2) and left-aligned in four columns. The first 16 characters of
                // Description1 complete the line, and the rest wraps in 16-character pieces
                // indented by two spaces. A 40-character description therefore takes three lines.
                if (!checkListItemData.Instruction)
                {
                    escCommand.OutPutToPrinter(" ");
                    bufferWork = FormatHelper.PaddingStringFormat("{0,-4}", checkListItemData.Qty.ToString("0.###"));
                    lineOfBufferWorkDescription1 = checkListItemData.Description1;
                    lineOfBufferWorkDescription2 = FormatHelper.Substring(lineOfBufferWorkDescription1, 0, 16);
                    int iStart = 16;
                    bufferWork += lineOfBufferWorkDescription2;
                    escCommand.OutPutToPrinter(bufferWork);
                    while (lineOfBufferWorkDescription1.Length > iStart)
                    {
                        bufferWork = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, iStart, 16);
                        escCommand.OutPutToPrinter(bufferWork);
                        iStart += 16;
                    }

                    // Description2 starts on its own indented line and wraps the same way,
                    // beginning its loop at offset 16 because the first piece is already printed.
                    if (!string.IsNullOrEmpty(checkListItemData.Description2))
                    {
                        lineOfBufferWorkDescription1 = checkListItemData.Description2;
                        lineOfBufferWorkDescription2 = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, 0, 16);
                        iStart = 16;
                        escCommand.OutPutToPrinter(lineOfBufferWorkDescription2);
                        while (lineOfBufferWorkDescription1.Length > iStart)
                        {
                            bufferWork = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, iStart, 16);
                            escCommand.OutPutToPrinter(bufferWork);
                            iStart += 16;
                        }
                    }

                    // Special order text is printed only in the Detailed format. It appears in
                    // red, prefixed with ">>", wrapped in 16-character pieces padded to 20
                    // columns, and the font then returns to black.
                    if (printContext.ProfilePrintFormat.CheckListFormat == CheckListFormatEnum.Detailed &&
                        !string.IsNullOrEmpty(checkListItemData.SpecialOrder))
                    {
                        escCommand.SetRedFontB();
                        lineOfBufferWorkDescription1 = ">>" + checkListItemData.SpecialOrder;
                        iStart = 0;
                        while (lineOfBufferWorkDescription1.Length > iStart)
                        {
                            bufferWork = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, iStart, 16);
                            bufferWork = FormatHelper.PaddingStringFormat("{0,-20}", bufferWork);
                            escCommand.OutPutToPrinter(bufferWork);
                            iStart += 16;
                        }
                        escCommand.SetBlackFontB();
                    }
                }
                else
                {
                    // An instruction item is printed entirely in red. Its first line has two extra
                    // spaces after the quantity, and every wrapped piece, including all of
                    // Description2, is padded to 20 columns.
                    escCommand.SetRedFontB();
                    lineOfBufferWorkDescription1 = checkListItemData.Description1;
                    int iStart = 0;
                    bufferWork = FormatHelper.PaddingStringFormat("{0,-4}", checkListItemData.Qty.ToString("0.###"));
                    lineOfBufferWorkDescription2 = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, iStart, 16);
                    iStart = 16;
                    bufferWork += lineOfBufferWorkDescription2;
                    escCommand.OutPutToPrinter(bufferWork);
                    while (lineOfBufferWorkDescription1.Length > iStart)
                    {
                        bufferWork = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, iStart, 16);
                        bufferWork = FormatHelper.PaddingStringFormat("{0,-20}", bufferWork);
                        escCommand.OutPutToPrinter(bufferWork);
                        iStart += 16;
                    }

                    if (!string.IsNullOrEmpty(checkListItemData.Description2))
                    {
                        lineOfBufferWorkDescription1 = checkListItemData.Description2;
                        iStart = 0;                        
                        while (lineOfBufferWorkDescription1.Length > iStart)
                        {
                            bufferWork = "  " + FormatHelper.Substring(lineOfBufferWorkDescription1, iStart, 16);
                            bufferWork = FormatHelper.PaddingStringFormat("{0,-20}", bufferWork);
                            escCommand.OutPutToPrinter(bufferWork);
                            iStart += 16;
                        }
                    }

                    escCommand.SetBlackFontB();
                }

            }
            //构造check list上的Total
            if (printContext.ProfilePrintOption.PrintTotalOnCheckList && Math.Abs(grossTotal) >= 0.01M)
            {
                // This runs only when PrintTotalOnCheckList is set and the absolute total is at
                // least 0.01. A zero total, or one that rounds to nothing, prints only the
                // separator in the else branch.
                escCommand.OutPutToPrinter(lineOfASCII);
                bufferWork = "Total: " + FormatHelper.FormatCurrency(grossTotal);
                // "{0,20}" right-aligns the total text within the 20-column line.
                bufferWork = FormatHelper.PaddingStringFormat("{0,20}", bufferWork);
                escCommand.OutPutToPrinter(bufferWork);
            }
            else
            {
                escCommand.OutPutToPrinter(lineOfASCII);
            }

            //(三)尾部
            escCommand.SetBlackFontA();
            // Footer: the customer name in font B, then the telephone, address and notes in font
            // A, each skipped when empty.
            escCommand.OutPutToPrinter("");
            if (!string.IsNullOrEmpty(headData.CustomerName))
            {
                escCommand.SetBlackFontB();
                escCommand.OutPutToPrinter(headData.CustomerName);
            }
            escCommand.SetBlackFontA();
            if (!string.IsNullOrEmpty(headData.CustomerTelephone))
            {
                bufferWork = "Telephone: " + FormatHelper.PaddingStringFormat("{0}", headData.CustomerTelephone);
                escCommand.OutPutToPrinter(bufferWork);
            }
            if (!string.IsNullOrEmpty(headData.CustomerAddress))
            {
                escCommand.OutPutToPrinter(headData.CustomerAddress);
            }
            if (!string.IsNullOrEmpty(headData.Notes))
            {
                bufferWork = "Note: " + headData.Notes;
                escCommand.OutPutToPrinter(bufferWork);
            }
            escCommand.SetBlackFontB();
            escCommand.OutPutToPrinter(lineOfASCII);

            // The print time shows only hours and minutes in 12-hour form. Two blank lines follow
            // before the partial cut is added.
            bufferWork = "Print: " + DateUtils.LocalTime.ToString("h:mm tt");
            escCommand.OutPutToPrinter(bufferWork);
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter(" ");

            //CLA部分型号切纸
            escCommand.AddFeedPaperCutPartial();
        }

#endregion


    }


}
