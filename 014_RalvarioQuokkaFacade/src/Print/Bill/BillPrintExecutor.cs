/*
 * Builds the ESC command stream for one order's customer bill and pairs it with the job machine's
 * default printer. Print loads the order, its menu items, categories, receipts and payment methods
 * into a BillPrintSourceData. PrintOutWithEFTPOS then chooses between a bill followed by the card
 * terminal's customer receipt and a plain bill, and both are rendered by PrintOutPro onto one
 * EscCommand. PrintOutPro writes a 40-column layout while it accumulates subtotal, discount and
 * tax. AfterPrinted flags the order as printed. PrintOutPro2 renders a shorter bill limited to the
 * items and payments of a SplitPayCommand.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Facade.Print.JobList;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Application;
using System.Text.RegularExpressions;
using Ralvario.Infrastructure.Common.Helper;


namespace Ralvario.Quokka.Facade.Print.Bill
{
    /// <summary>
    /// 账单打印执行器(简体中文)
    /// </summary>
    public class BillPrintExecutor : IPrintExecutor
    {
        #region service

        /// <summary>
        /// Supplies the order head by BusinessNo in Print and flags it as printed in AfterPrinted.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }

        /// <summary>
        /// Looks up menu items by the distinct item codes on the order. Item lines whose code has
        /// no match here are left off the bill entirely.
        /// </summary>
        [Inject]
        public IMenuItemService MenuItemService { get; set; }

        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        /// <summary>
        /// Lists the receipt records whose parent is the order number. They drive the payment rows,
        /// the balance and the gift card lines.
        /// </summary>
        [Inject]
        public IRecvAcctService RecvAcctService { get; set; }

        [Inject]
        public IPaymentMethodService PaymentMethodService { get; set; }

        /// <summary>
        /// Read for the first bill condition record, whose text is printed near the end of the
        /// bill.
        /// </summary>
        [Inject]
        public IPrintConditionService PrintConditionService { get; set; }

        /// <summary>
        /// Read in PrintOutWithEFTPOS for the order's terminal transactions, which decide whether a
        /// customer receipt is appended after the bill.
        /// </summary>
        [Inject]
        public IEftTransactionActiveService EftTransactionActiveService { get; set; }

        /// <summary>
        /// Confirms that a transaction's Seq is paired with the printing machine before its receipt
        /// is printed.
        /// </summary>
        [Inject]
        public IEftMachinePairService EftMachinePairService { get; set; }

        /// <summary>
        /// Queried only when PrintOnlineNoOnInvoiceBill is on, to print the online order id.
        /// </summary>
        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService { get; set; }

        #endregion

        #region IPrintExecutor 成员

        /// <summary>
        /// Performs no checks, so every context passes; Print exits early on its own when no
        /// default printer is set.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        /// <summary>
        /// Resolves the default printer for the job's machine, gathers everything the layout needs
        /// and returns one result item that pairs that printer with the built command. When no
        /// default printer exists, it returns a no-print result with a message before any data is
        /// loaded. The order found by the job's BusinessNo must exist and have a non-null
        /// OrderItems list, because its items feed the menu lookup at once.
        /// </summary>
        public PrintBuildResult Print(PrintContext printContext)
        {
            var defaultPrinter = printContext.GetDefaultPrinter(printContext.PrintJob.MachineID);
            if (defaultPrinter == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrinterNoneDefault));
            }

            var sourceData = new BillPrintSourceData();
            sourceData.OrderHead = OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            // Distinct reduces repeated item codes, such as one dish ordered twice, to a single
            // lookup key.
            sourceData.MenuItems = MenuItemService.ListByItemCodes(sourceData.OrderHead.OrderItems.Select(x => x.ItemCode).Distinct().ToList());
            sourceData.RecvAccts = RecvAcctService.ListByParentId(printContext.PrintJob.BusinessNo);
            // Category codes come from the matched menu items, with empty codes dropped. Item
            // lines later match these categories by the order item's own CategoryCode.
            sourceData.MenuCategories = MenuCategoryService.ListByCategoryCodes(sourceData.MenuItems.Where(x => !string.IsNullOrEmpty(x.CategoryCode)).Select(x => x.CategoryCode).Distinct().ToList());
            // All payment methods are loaded so that each receipt's PayBy can be matched to its
            // method, for example to detect the WECHAT device link.
            sourceData.PaymentMethods = PaymentMethodService.ListAll();

            var escCommand = PrintOutWithEFTPOS(printContext, defaultPrinter, sourceData);

            // JobId and JobKind are copied from the job so the caller can tie the result back to
            // it.
            return new PrintBuildResult { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }.AddItem(defaultPrinter, escCommand);
        }

        /// <summary>
        /// Receives the job after printing and flags its order as printed through the order
        /// service, using BusinessNo.
        /// </summary>
        public void AfterPrinted(PrintJob printJob)
        {
            OrderService.UpdateOrderPrinted(printJob.BusinessNo);
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Chooses between two layouts on one command. Unless the payment option
        /// NotPrintCustomerCopy is set, it takes the order's terminal transactions and keeps those
        /// that IsNeedPrint and carry a non-blank CustomerReceipt. It picks the latest of these by
        /// CreateAt. If that transaction's Seq is paired with this job's machine, it prints the
        /// bill, then the customer receipt with an optional REPRINT banner and a print timestamp,
        /// then a partial cut. Every other case prints the plain bill and cuts.
        /// </summary>
        private Hardware.Commands.EscCommand PrintOutWithEFTPOS(PrintContext printContext, PrinterDeviceItem defaultPrinter, BillPrintSourceData sourceData)
        {
            // Chinese support and feed settings come from the context's printer device. The
            // thermal flag comes from the resolved default printer, and it changes how the top
            // order number is printed later.
            var escCommand = new Hardware.Commands.EscCommand(printContext.PrinterDevice.SupportChinese,
                defaultPrinter.Thermal,
                printContext.PrinterDevice.FeedLinesBeforePringJob,
                printContext.PrinterDevice.FeedLinesBeforeCut);

            string strLine;
            int linelength = 40;
            strLine = "";
            for (var i = 1; i <= linelength; i++)
            {
                strLine = strLine + "=";
            }
            // nStandardPrint turns true only after the receipt path has printed the bill. The
            // plain path below then does not print the bill a second time.
            bool nStandardPrint = false;
            if (!printContext.SysPaymentOption.NotPrintCustomerCopy)
            {
                //eft-pos票据 结账/重印改动
                var transactions = EftTransactionActiveService.ListTransactionDataByOrder(sourceData.OrderHead.OrderNo);
                // A null list is treated like an empty one and falls through to the plain bill.
                if (transactions != null)
                {
                    //只打印成功的交易数据
                    var successTransaction = transactions.Where(x => x.IsNeedPrint() && !string.IsNullOrWhiteSpace(x.CustomerReceipt)).OrderBy(x => x.CreateAt).LastOrDefault();
                    if (successTransaction != null)
                    {
                        //eftpos打印顾客联
                        //eft-pos已配对，交易成功，且配对机器是当前后台
                        var pair = EftMachinePairService.GetPairByMachineIDAndSeq(printContext.PrintJob.MachineID, successTransaction.Seq);
                        if (pair != null)
                        {
                            //先打印人工账单
                            PrintOutPro(printContext, defaultPrinter, sourceData, escCommand);
                            escCommand.SetAlignLeft();//pos左对齐
                            escCommand.OutPutToPrinter(" ");
                            escCommand.OutPutToPrinter(" ");
                            if (printContext.PrintJob.IsReprint)
                            {
                                escCommand.SetBlackFontB();
                                // PadLeft(13) puts six spaces before the seven-letter word. The
                                // word is printed in font B, then the font is reset to A for the
                                // receipt text.
                                escCommand.OutPutToPrinter("REPRINT".PadLeft(13));
                                escCommand.OutPutToPrinter(" ");
                                escCommand.SetBlackFontA();
                            }
                            // Trailing carriage returns, newlines and spaces are trimmed from the
                            // stored receipt text. StringUtils.MiddleString then lays it out with
                            // the 40-column width and a newline separator.
                            escCommand.OutPutToPrinter(StringUtils.MiddleString(successTransaction.CustomerReceipt.TrimEnd('\r', '\n', ' '), linelength, "\n"));
                            escCommand.OutPutToPrinter(" ");
                            // The timestamp is the current local time from DateUtils, not the
                            // transaction time, so a reprint shows when it was printed.
                            escCommand.OutPutToPrinter("       Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));
                            escCommand.OutPutToPrinter(" ");
                            // Feeds FeedLines lines and then makes a partial cut; the plain path
                            // below ends the same way.
                            escCommand.AddFeed(escCommand.FeedLines);
                            escCommand.AddFeedPaperCutPartial();
                            nStandardPrint = true;
                        }
                    }
                }
            }

            // Also reached when the customer copy is turned off, when no qualifying transaction
            // exists, or when the machine is not paired.
            if (!nStandardPrint)
            {
                //标准账单
                PrintOutPro(printContext, defaultPrinter, sourceData, escCommand);
                escCommand.AddFeed(escCommand.FeedLines);
                escCommand.AddFeedPaperCutPartial();
            }

            return escCommand;
        }

        /// <summary>
        /// Writes the full bill onto the given command and returns the same instance. Sections run
        /// in a fixed order: logo, optional unpaid banner, channel line, optional top order number,
        /// BILL title, date and number, people and staff, order type, due time, items, charges,
        /// totals, payments and balance, surcharge or tip fill-in, member and gift card balances,
        /// online number, customer and notes, bottom order number, conditions and QR code. nAmt,
        /// nDiscountAmt and nTaxAmt build up while the items print and are settled only after the
        /// loop, so the item section must run before any totals.
        /// </summary>
        private Hardware.Commands.EscCommand PrintOutPro(PrintContext printContext, PrinterDeviceItem defaultPrinter, BillPrintSourceData sourceData, Hardware.Commands.EscCommand escCommand)
        {
            int stArrCount;
            string str, strPrefix, strLine, strTemp;
            string TalbeNo;
            string strBuf = "", strDiscountName = "";
            decimal nTotalAmt, nOtherChg, nDeliveryFee, nPackageeCharge, nTips;
            decimal nAmt = default(decimal), nTaxAmt, nPrice, nSurcharge, nSpecialCharge;
            string nVIPNo, sMemberID, sCustName, custAddr = "", CustTel, strDescription, strReceipt;
            decimal nDiscountRate = default(decimal), nQty, nGSTRate, nItemGSTRate;
            int nDiscountKind;
            string strBilPayName;
            decimal nBillCharge, nDiscountValue, nDiscountAmt, nVoucherDiscount, nRedeemPoints, nnBIllTitleRedeemPointName;
            decimal nRecvAmt, nBillChangeAmt;
            bool nPriceIncludesGST = false;
            int linelength;

            // An empty or missing WeightUnit falls back to kg, which is used in the weight lines
            // of scalable items.
            var sWeightUnit = printContext.SysPrintOptions.WeightUnit;
            if (string.IsNullOrEmpty(sWeightUnit))
            {
                sWeightUnit = "kg";
            }

            // All layout uses 40 columns. strLine is a row of 40 '=' characters used as the
            // section separator.
            linelength = 40;
            strLine = "";
            for (var i1 = 1; i1 <= linelength; i1++)
            {
                strLine = strLine + "=";
            }

            // FirstFeedLines are fed before anything else, then CommonPrinterUtil writes the logo.
            // The command is passed by ref, so that call can replace the instance held in
            // escCommand.
            escCommand.AddFeed(escCommand.FirstFeedLines);

            CommonPrinterUtil.PrintLogoToPOSPrinter(printContext, ref escCommand);

            #region //在线工单老板Invoice顶部添加余额提示
            // The Unpaid banner prints only for online orders not marked Credit whose job machine
            // is of type KITCHEN. A null machine skips it.
            if (sourceData.OrderHead.SourceKind == SourceKindEnum.Online && !sourceData.OrderHead.Credit)
            {
                var machine = printContext.getMachine(printContext.PrintJob.MachineID);
                if (machine != null && machine.MachineType == MachineTypeEnum.KITCHEN)
                {
                    escCommand.SetBlackFontC();
                    str = "Unpaid";
                    // Centres the text in 20 columns. For Unpaid (6 characters) the width is (20 -
                    // 6) / 2 = 7, which gives the format {0,-7}{1}: seven blank columns and then
                    // the word.
                    str = $"{{0,-{(20 - str.Length) / 2}}}{{1}}".PaddingStringFormat("", str);
                    escCommand.OutPutToPrinter(str);
                    escCommand.OutPutToPrinter(" ");
                }
            }
            #endregion

            //外卖平台订单购物车HK655--添加外卖平台订单台号
            if (!string.IsNullOrEmpty(sourceData.OrderHead.Channel) && !string.IsNullOrEmpty(sourceData.OrderHead.TableNo))
            {
                // The channel line needs both Channel and TableNo, which are joined without a
                // separator by default. One specific channel value instead prints the customer
                // name after a colon, or the table number when the name is empty.
                str = sourceData.OrderHead.Channel + sourceData.OrderHead.TableNo;
                if (sourceData.OrderHead.Channel == "Uber")
                {
                    if (!string.IsNullOrEmpty(sourceData.OrderHead.CustomerName))
                    {
                        str = sourceData.OrderHead.Channel + ": " + sourceData.OrderHead.CustomerName;
                    }
                    else
                    {
                        str = sourceData.OrderHead.Channel + ": " + sourceData.OrderHead.TableNo;
                    }
                }
                escCommand.SetBlackFontC();
                // Only text shorter than 20 characters is centred, with the same (20 - length) / 2
                // padding; longer text prints as is.
                if (str.Length < 20)
                {
                    str = $"{{0,-{(20 - str.Length) / 2}}}{{1}}".PaddingStringFormat("", str);
                }
                escCommand.OutPutToPrinter(str);
                escCommand.OutPutToPrinter(" ");
            }

            // With both flags on, the order number prints here at the top. The bottom Order Number
            // section checks the opposite flag, so the number appears in only one place.
            if (printContext.ProfilePrintOption.PrintBillNo && printContext.ProfilePrintOption.PrintOrderNumberOnBillTop)
            {
                escCommand.SetBlackFontC();
                str = "Your order number is";
                escCommand.OutPutToPrinter(str);
                escCommand.OutPutToPrinter(" ");
                if (printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
                {
                    // Short form: the three characters at index 7 are parsed as an integer,
                    // reduced mod 100 with 0 shown as 100, and padded to three digits. 245 gives
                    // 45 and prints 045; 300 gives 100. BusinessNo needs at least 10 characters
                    // and digits in that slice, or Substring or Convert throws.
                    var OrderNo1 = (Convert.ToInt32(printContext.PrintJob.BusinessNo.Substring(7, 3)));
                    OrderNo1 %= 100;
                    if (OrderNo1 == 0)
                    {
                        OrderNo1 = 100;
                    }
                    str = "{0}".PaddingStringFormat(OrderNo1.ToString().PadLeft(3, '0'));
                }
                else
                {
                    // The long form prints the four characters starting at index 6.
                    str = printContext.PrintJob.BusinessNo.Substring(6, 4);
                }

                // Both branches centre the number in 20 columns with (20 - length) / 2 leading
                // blanks. The thermal branch first switches to font G.
                if (!defaultPrinter.Thermal)
                {
                    //非热敏打印机
                    str = $"{{0,-{(20 - str.Length) / 2}}}{{1}}".PaddingStringFormat("", str);
                    escCommand.OutPutToPrinter(str);
                }
                else
                {
                    //热敏打印机，则用大字体打印票号
                    escCommand.SetBlackFontG();
                    str = $"{{0,-{(20 - str.Length) / 2}}}{{1}}".PaddingStringFormat("", str);
                    escCommand.OutPutToPrinter(str);
                }
                // Font A is restored before the separator so the rest of the header uses the
                // normal font.
                escCommand.SetBlackFontC();
                escCommand.OutPutToPrinter(" ");
                escCommand.SetBlackFontA();
                escCommand.OutPutToPrinter(strLine);
                escCommand.OutPutToPrinter(" ");
            }

            // (40 - 8) / 4 = 8 leading blanks go before BILL, which is printed in font B.
            str = $"{{0,-{(linelength - 8) / 4}}}{{1}}".PaddingStringFormat("", "BILL");
            escCommand.SetBlackFontB();
            escCommand.OutPutToPrinter(str);
            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(strLine);
            var Order = sourceData.OrderHead;
            strTemp = Order.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");
            if (Order.BillKind == BillKindEnum.TableService)
            {
                // A table label exists only for table service orders. TeamTables, when non-empty,
                // takes precedence over TableNo.
                TalbeNo = string.IsNullOrEmpty(Order.TeamTables) ? Order.TableNo : Order.TeamTables;
            }
            else
            {
                TalbeNo = "";
            }
            // PrintTimeOnInvoice selects either the 19-character date-time or the 10-character
            // date as the left part of the line.
            if (printContext.ProfilePrintOption.PrintTimeOnInvoice)
            {
                strTemp = Order.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");
            }
            else
            {
                strTemp = Order.OrderDate.ToString("dd/MM/yyyy");
            }
            if (printContext.ProfilePrintOption.PrintBillNo)
            {
                str = "No: " + printContext.PrintJob.BusinessNo;
                // The number is right-aligned in the space the date leaves. With the time shown,
                // 40 - 19 = 21 columns are left for No: plus BusinessNo.
                stArrCount = linelength - strTemp.Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strTemp, str);
            }
            else
            {
                str = strTemp;
            }
            escCommand.OutPutToPrinter(str);

            // Orders from the three listed MachineID values add a line with Channel and
            // ChannelOrderDisplayId.
            if (Order.MachineID.Equals("UBER") || Order.MachineID.Equals("EASI") || Order.MachineID.Equals("Deliverect"  ))//Deliverect 也使用的这个两个字段
            {
                str = Order.Channel + ": " + Order.ChannelOrderDisplayId;

                escCommand.OutPutToPrinter(str);
            }


            // Persons prints only when above zero. Kids is appended after a comma when it is at
            // least 1, so 4 persons and 2 kids print as People: 4,2.
            if (Order.Persons > 0)
            {
                strTemp = Order.Persons.ToString();
                if (Order.Kids >= 1) strTemp += "," + Order.Kids;
                str = "People: " + strTemp;
                escCommand.OutPutToPrinter(str);
            }
            if (printContext.ProfilePrintOption.PrintServicePeopleNameOnInvoice)
            {
                str = "Staff: " + Order.ServicePerson;
                escCommand.OutPutToPrinter(str);
            }
            // The order type label prints in font B. Table service shows Table: only when table
            // printing is on and a table label exists. Quick sale shows an eat-in or take-away
            // label, or Quick Sale. Other bill kinds use Delivery, Pickup or TakeAway from the
            // order flags.
            escCommand.SetBlackFontB();
            str = "";
            if (Order.BillKind == BillKindEnum.TableService)
            {
                if (printContext.ProfilePrintOption.PrintTableNo && !string.IsNullOrEmpty(TalbeNo))
                {
                    str = "Table:";
                }
            }
            else if (Order.BillKind == BillKindEnum.QuickSale)
            {
                if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                {
                    if (Order.Delivery)
                    {
                        str = "Eat In";
                    }
                    else
                    {
                        str = "Take Away";
                    }
                }
                else
                {
                    str = "Quick Sale";
                }
            }
            else if (Order.Delivery)
                str += "Delivery";
            else if (Order.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                str += "Pickup";
            else
                str += "TakeAway";

            if (!string.IsNullOrEmpty(str)) //打印订单类型
            {
                    // The table label has its spaces removed and is right-aligned inside 20
                    // columns when it fits. Table: (6 characters) with table 12 (2 characters)
                    // gets 20 - 6 - 2 = 12 blanks between them. When the two reach 20 characters
                    // they are simply joined. For other bill kinds TalbeNo is empty, so nothing is
                    // added.
                    if (printContext.ProfilePrintOption.PrintTableNo && !string.IsNullOrEmpty(TalbeNo)) //打印台号
                    {

                        strTemp = TalbeNo.Replace(" ", "");
                        if (str.Length + strTemp.Length < 20) //剩余空间能打印台号
                        {
                            str = str + $"{{0,-{20 - str.Length - strTemp.Length}}}".PaddingStringFormat("") + strTemp;
                        }
                        else //剩余空间不足打印台号，另成行打印
                        {
                            str += strTemp;
                        }
                    }
                escCommand.OutPutToPrinter(str);
            }

            escCommand.SetBlackFontA();
            // Order amounts are copied into locals once. The voucher figure sums VoucherDiscount
            // and VoucherAmount. nnBIllTitleRedeemPointName holds the order's RedeemPoints, which
            // later act as a deduction in both tax and total.
            nBillCharge = Order.ServiceCharge;
            nOtherChg = Order.OtherCharge;
            nPackageeCharge = Order.PackageCharge;
            nDeliveryFee = Order.DeliveryFee;
            nTips = Order.Tips;
            nDiscountValue = Order.DollarDiscount;
            nVoucherDiscount = Order.VoucherDiscount + Order.VoucherAmount;
            nSurcharge = Order.Surcharge;
            nSpecialCharge = Order.SpecialCharge;
            nPriceIncludesGST = Order.PriceIncludesGST;

            nVIPNo = Order.VIPNo.ToString();
            sMemberID = Order.MemberID;
            var nBillKind = Order.BillKind;
            nGSTRate = Order.CurrentGSTRate;
            nnBIllTitleRedeemPointName = Order.RedeemPoints;
            sCustName = Order.CustomerName;
            // Carriage returns in the address become spaces. A null address leaves custAddr empty,
            // and then no address line is printed.
            if (Order.CustomerAddress != null)
                custAddr = Order.CustomerAddress.Replace('\r', ' ');
            CustTel = Order.CustomerTelephone;
            nDiscountKind = (int)Order.DiscountKind;
            nRedeemPoints = default(decimal);
            escCommand.OutPutToPrinter(strLine);
            // Due time is printed only when it is set and its date does not format as 01/01/1900.
            // The label depends on OrderType and defaults to Due Time:.
            if (Order.DueTime != null)
            {
                if (Order.DueTime.Value.ToString("dd/MM/yyyy") != "01/01/1900")
                {
                    strBilPayName = "Due Time: ";
                    if (Order.OrderType == OrderTypeEnum.PhoneOrderDelivery)
                        strBilPayName = "Delivery Time: ";
                    else if (Order.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                        strBilPayName = "Pick Up Time: ";
                    else if (Order.OrderType == OrderTypeEnum.PhoneOrderTakeaway)
                        strBilPayName = "Take Away Time: ";
                    else if (Order.OrderType == OrderTypeEnum.TableServiceDineIn)
                        strBilPayName = "Dine-In Time: ";
                    else if (Order.OrderType == OrderTypeEnum.QuickSaleTakeaway)
                        strBilPayName = "Quick Sale Time: ";
                    escCommand.SetBlackFontB();
                    escCommand.OutPutToPrinter(strBilPayName);
                    str = Order.DueTime.Value.ToString("dd/MM/yyyy HH:mm");
                    escCommand.OutPutToPrinter(str);
                    escCommand.SetBlackFontA();
                    escCommand.OutPutToPrinter(strLine);
                }
            }

            // The header row is DESCRIPTION (11) + 13 blanks from 40 - 27 + 10 literal blanks +
            // AMOUNT (6), which fills exactly 40 columns.
            str = $"DESCRIPTION{{0,-{(linelength - 27)}}}          AMOUNT".PaddingStringFormat("");
            escCommand.OutPutToPrinter(str);
            escCommand.OutPutToPrinter(strLine);
            // Voided items are removed from the order head's own list, so every later use of
            // Order.OrderItems in this call, totals included, skips them.
            if (printContext.SysPrintOptions.NotPrintVoidItemOnBill)
            {
                Order.OrderItems = Order.OrderItems.Where(x => x.VoidFlag == false).ToList();
            }
            nAmt = 0;
            nDiscountAmt = 0;
            nTaxAmt = 0;
            strPrefix = "";

            // Set when any line carries the # prefix of a manually weighed scalable item. It later
            // adds a footnote.
            var isNeedScalableNotice = false;

            #region 输出各菜品明细
            if (Order.OrderItems != null && Order.OrderItems.Count > 0)
            {
                var printOrderItems = Order.OrderItems;

                // When both options are on, item consolidation runs on the output of instruction
                // consolidation.
                if (printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill)
                {
                    printOrderItems = new OrderItemConsolide().ConsolideSameInstructionItem(Order.OrderItems, printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill);
                }
                if (printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill)
                {
                    printOrderItems = new OrderItemConsolide().ConsolideSameItem(printOrderItems, printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill);
                }

                foreach (var orderItem in printOrderItems)
                {
                    // An order item whose code has no menu item is skipped completely. No line is
                    // printed, and its price stays out of nAmt and nTaxAmt.
                    var menuItem = sourceData.MenuItems.FirstOrDefault(x => x.ItemCode == orderItem.ItemCode);
                    if (menuItem != null)
                    {
                        var category = sourceData.MenuCategories.FirstOrDefault(x => x.Code == orderItem.CategoryCode);

                        // A heading prints when PrintBillCategory is 1 and the category name
                        // differs from the last heading, so consecutive items in one category
                        // share a heading. OrderListDescription 2 prints Category1 instead when it
                        // is non-empty. OrderListDescription 0 prints Category and then Category1
                        // when they differ.
                        if (printContext.ProfilePrintFormat.PrintBillCategory == 1 && category != null && strPrefix != category.Category)
                        {
                            strPrefix = category.Category;
                            escCommand.SetBlackFontB();
                            if (printContext.ProfilePrintFormat.OrderListDescription != 2 || string.IsNullOrEmpty(category.Category1))
                            {
                                escCommand.OutPutToPrinter(strPrefix);
                            }
                            else
                            {
                                escCommand.OutPutToPrinter(category.Category1);
                            }
                            if (printContext.ProfilePrintFormat.OrderListDescription == 0 && strPrefix != category.Category1)
                                escCommand.OutPutToPrinter(category.Category1);

                            escCommand.SetBlackFontA();
                        }
                        // The same rule picks the item name: 2 prefers a non-empty Description2,
                        // and otherwise Description1 is used.
                        if (printContext.ProfilePrintFormat.OrderListDescription != 2 || string.IsNullOrEmpty(menuItem.Description2))
                        {
                            str = menuItem.Description1;
                        }
                        else
                        {
                            str = menuItem.Description2;
                        }
                        // For items with several prices, PriceSelect 0 to 3 picks the matching
                        // sub-description, which is appended after ' / '. Any other value appends
                        // nothing.
                        if (menuItem.Multiple)
                        {
                            strTemp = "";
                            switch (orderItem.PriceSelect)
                            {
                                case 0:
                                    strTemp = menuItem.SubDescription;
                                    break;
                                case 1:
                                    strTemp = menuItem.SubDescription1;
                                    break;
                                case 2:
                                    strTemp = menuItem.SubDescription2;
                                    break;
                                case 3:
                                    strTemp = menuItem.SubDescription3;
                                    break;
                            }
                            if (!string.IsNullOrEmpty(strTemp))
                                str = str + " / " + strTemp;
                        }
                        // The item condition's description goes in front of the name, and a
                        // manually weighed scalable item also gets a leading #.
                        str = orderItem.Condition.ToDescription() + str;
                        if(menuItem.Scalable && orderItem.ManuallyEnterWeight)
                        {
                            str = "#" + str;
                            isNeedScalableNotice = true;
                        }
                        // Wraps the name at 40 columns. The first 40 characters print, then each
                        // loop pass prints the next slice padded to 40. A 95-character name prints
                        // slices 0-39, 40-79 and 80-94, and the last slice is padded with 25
                        // blanks.
                        strBuf = str.Substring(0, linelength < str.Length ? linelength : str.Length);
                        strBuf = $"{{0,-{linelength}}}".PaddingStringFormat(strBuf);
                        stArrCount = linelength;
                        escCommand.OutPutToPrinter(strBuf);
                        if (!string.IsNullOrEmpty(str))
                        {
                            while (str.Length > stArrCount)
                            {
                                strBuf = str.Substring(stArrCount,
                                    linelength + stArrCount > str.Length ? str.Length - stArrCount : linelength);
                                stArrCount += linelength;
                                strBuf = $"{{0,-{linelength}}}".PaddingStringFormat(strBuf);
                                escCommand.OutPutToPrinter(strBuf);
                            }
                        }

                        // With OrderListDescription 0, Description2 is wrapped the same way on its
                        // own lines when it differs from Description1.
                        if (printContext.ProfilePrintFormat.OrderListDescription == 0 && menuItem.Description1 != menuItem.Description2)
                        {
                            stArrCount = 0;
                            str = menuItem.Description2;
                            if (!string.IsNullOrEmpty(str))
                            {
                                while (str.Length > stArrCount)
                                {
                                    strBuf = str.Substring(stArrCount,
                                        linelength + stArrCount > str.Length ? str.Length - stArrCount : linelength);
                                    stArrCount += linelength;
                                    strBuf = $"{{0,-{linelength}}}".PaddingStringFormat(strBuf);
                                    escCommand.OutPutToPrinter(strBuf);
                                }
                            }
                        }
                        // Special instructions print with a >> prefix, in 40-column slices, when
                        // PrintSpellInstructionOnBill is on.
                        if (printContext.ProfilePrintOption.PrintSpellInstructionOnBill && !string.IsNullOrEmpty(orderItem.SpecialOrder))
                        {
                            str = ">>" + orderItem.SpecialOrder;
                            stArrCount = 0;
                            if (!string.IsNullOrEmpty(str))
                            {
                                while (str.Length > stArrCount)
                                {
                                    strBuf = str.Substring(stArrCount,
                                        linelength + stArrCount > str.Length ? str.Length - stArrCount : linelength);
                                    stArrCount += linelength;
                                    strBuf = $"{{0,-{linelength}}}".PaddingStringFormat(strBuf);
                                    escCommand.OutPutToPrinter(strBuf);
                                }
                            }
                        }
                        nQty = orderItem.Qty;
                        nItemGSTRate = orderItem.TaxRate;
                        nPrice = orderItem.Price;

                        // Gift items count at a price of 0. They add nothing to nAmt or tax but
                        // still print their quantity line.
                        if (orderItem.GiftFlag)
                            nPrice = 0;

                        // nAmt sums the undiscounted price times quantity; discounts are kept
                        // apart in nDiscountAmt.
                        nAmt = nAmt + nPrice * nQty;
                        // Under item-level discount kinds, an item discount of at least 0.01
                        // lowers the price before tax. Price 20 with 15 gives nDiscountRate 0.15
                        // and nPriceTemp 17, and adds 3 per unit to nDiscountAmt. Tax uses the
                        // item's TaxRate. When prices include GST, the tax part is amount x (1 - 1
                        // / (1 + rate / 100)), so 11 at 10 percent holds 1. Otherwise tax is
                        // amount x rate / 100, so 10 at 10 percent adds 1.
                        if (nDiscountKind == (int)DiscountKindEnum.ITEMLIST ||
                            nDiscountKind == (int)DiscountKindEnum.ItemDiscount)
                        {
                            if (orderItem.Discount >= 0.01M)
                            {
                                nDiscountRate = orderItem.Discount / 100;
                                decimal nPriceTemp = nPrice * (1 - nDiscountRate);
                                nDiscountAmt += (nPrice - nPriceTemp) * nQty;
                                if (nPriceIncludesGST)
                                    nTaxAmt += nPriceTemp * nQty * (1 - 1 / (1 + nItemGSTRate / 100));
                                else
                                    nTaxAmt += nQty * nPriceTemp * (nItemGSTRate / 100);
                            }
                            else
                                // item折扣为0
                            {
                                if (nPriceIncludesGST)
                                    nTaxAmt += nPrice * nQty * (1 - 1 / (1 + nItemGSTRate / 100));
                                else
                                    nTaxAmt += nQty * nPrice * (nItemGSTRate / 100);
                            }
                        }
                        else
                        // orde级别折扣
                        {
                            // For order-level and other discount kinds, each item's tax is taken
                            // on the full price here. The discount's share is subtracted after the
                            // loop.
                            if (nPriceIncludesGST)
                                nTaxAmt += nPrice * nQty * (1 - 1 / (1 + nItemGSTRate / 100));
                            else
                                nTaxAmt += nQty * nPrice * (nItemGSTRate / 100);
                        }
                        // The quantity line prints for a nonzero quantity with a nonzero price, or
                        // for a gift item whose price was zeroed above.
                        if (Math.Abs(nQty) > 0 && Math.Abs(nPrice) > 0 || Math.Abs(nQty) > 0 && Math.Abs(nPrice) == 0 && orderItem.GiftFlag == true)
                        {
                            if (!menuItem.Scalable)
                            {
                                // The line reads qty X price = amount, right-aligned in 40
                                // columns. The quantity shows up to three decimals, so 1.5 prints
                                // as 1.5 and 2 prints as 2.
                                str = nQty.ToString("0.###") + " X " + nPrice.FormatCurrency() + " = " + (nPrice * nQty).FormatCurrency();
                                str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                                escCommand.OutPutToPrinter(str);
                            }
                            else
                            {
                                // Scalable items print their weight with the unit. When the weight
                                // came from the scale and the preset tare is at least 1, a note
                                // with the truncated tare in grams comes first and the weight is
                                // marked NET.
                                if(!orderItem.ManuallyEnterWeight && menuItem.TareWeight >= (Decimal)1.0)
                                {
                                    str = "Preset Tare {0} Grams Removed".PaddingStringFormat(Math.Truncate(menuItem.TareWeight));
                                    escCommand.OutPutToPrinter(str);
                                    str = "{0}{1} NET".PaddingStringFormat(nQty.ToString("0.###"), sWeightUnit) + " X " + nPrice.FormatCurrency() + "/" + sWeightUnit + " = " + (nPrice * nQty).FormatCurrency();
                                    str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                                    escCommand.OutPutToPrinter(str);
                                }
                                else
                                {
                                    str = "{0}{1}".PaddingStringFormat(nQty.ToString("0.###"), sWeightUnit) + " X " + nPrice.FormatCurrency() + "/" + sWeightUnit + " = " + (nPrice * nQty).FormatCurrency();
                                    str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                                    escCommand.OutPutToPrinter(str);
                                }
                            }
                        }
                        // Per-item discount lines show the negative discount value, left-aligned
                        // in 40 columns. Price 20, qty 2 and discount 10 give 0 - 20 x 2 x 10 /
                        // 100 = -4, formatted as currency after Discount (10%) =.
                        if (printContext.ProfilePrintOption.PrintDiscountRateOnBill)
                        {
                            if (nDiscountKind == (int)DiscountKindEnum.ITEMLIST ||
                                nDiscountKind == (int)DiscountKindEnum.ItemDiscount)
                            {
                                if (orderItem.Discount >= 0.01M)
                                {
                                    if (!string.IsNullOrEmpty(strDiscountName))
                                        str = strDiscountName + " (" + orderItem.Discount.ToString("0.##") + "%) = " + (decimal.Zero - nPrice * nQty * orderItem.Discount / 100).FormatCurrency(); // 折扣
                                    else
                                        str = "Discount (" + orderItem.Discount.ToString("0.##") + "%) = " + (decimal.Zero - nPrice * nQty * orderItem.Discount / 100).FormatCurrency(); // 折扣
                                    str = $"{{0,-{linelength}}}".PaddingStringFormat(str);
                                    escCommand.OutPutToPrinter(str);
                                }
                            }
                        }
                    }
                }
                // This separator after the item list prints only when the order had items.
                escCommand.OutPutToPrinter(strLine);
            }
            #endregion

            // For order, voucher-discount and redeem kinds, the item discount total is replaced by
            // DollarDiscount plus the voucher sum. The tax held in that discount is then removed
            // at the order's CurrentGSTRate, using the same included or added formula as the
            // items.
            if (nDiscountKind == (int)DiscountKindEnum.ORDER || nDiscountKind == (int)DiscountKindEnum.VoucherDiscount || nDiscountKind == (int)DiscountKindEnum.REDEEM)
            {
                nDiscountAmt = nDiscountValue + nVoucherDiscount;
                if (nPriceIncludesGST)
                    nTaxAmt = nTaxAmt - nDiscountAmt * (1 - 1 / (1 + nGSTRate / 100));
                else
                    nTaxAmt = nTaxAmt - nDiscountAmt * nGSTRate / 100;
            }
            // The discount is rounded to currency before it is shown and used in the total. Tax is
            // rounded only after all its adjustments.
            nDiscountAmt = FormatHelper.RoundToCurrency(nDiscountAmt);
            // Redeemed points reduce tax at the order rate. Service, other, package and delivery
            // charges then add tax at the same rate. Tips, surcharge and special charge add no tax
            // here.
            if (nPriceIncludesGST)
                nTaxAmt = nTaxAmt - nnBIllTitleRedeemPointName * (1 - 1 / (1 + nGSTRate / 100));
            else
                nTaxAmt = nTaxAmt - nnBIllTitleRedeemPointName * nGSTRate / 100;

            if (nPriceIncludesGST)
                nTaxAmt = nTaxAmt + (nBillCharge + nOtherChg + nPackageeCharge + nDeliveryFee) * (1 - 1 / (1 + nGSTRate / 100));
            else
                nTaxAmt = nTaxAmt + (nBillCharge + nOtherChg + nPackageeCharge + nDeliveryFee) * nGSTRate / 100;
            // With a non-negative subtotal, tax at or below zero is set to 0. A negative nAmt
            // keeps whatever tax was computed.
            if (nAmt >= 0 && nTaxAmt <= 0)
                nTaxAmt = 0;
            nTaxAmt = FormatHelper.RoundToCurrency(nTaxAmt);

            // With GST-included prices, the tax already sits inside the amounts and is not added.
            // Otherwise nTaxAmt is added: nAmt 100, discount 10, GST 9 and tips 5 give a total of
            // 104.
            if (nPriceIncludesGST)
                nTotalAmt = nAmt - nDiscountAmt - nnBIllTitleRedeemPointName + nBillCharge + nOtherChg + nPackageeCharge + nDeliveryFee + nTips + nSurcharge + nSpecialCharge;
            else
                nTotalAmt = nAmt - nDiscountAmt - nnBIllTitleRedeemPointName + nBillCharge + nOtherChg + nPackageeCharge + nDeliveryFee + nTips + nTaxAmt + nSurcharge + nSpecialCharge;

            // Totals within 0.001 of zero are forced to exactly 0.
            if (Math.Abs(nTotalAmt) <= 0.001M)
            {
                nTotalAmt = 0;
            }
            // The Sub Total block prints only when at least one adjustment is at or above 0.01;
            // surcharge and delivery fee need strictly more than 0.01. nSpecialCharge is not part
            // of this test, so its row only shows when another adjustment opens the block. Each
            // row puts the label on the left and right-aligns the amount in 40 columns minus the
            // label length.
            if (Math.Abs(nBillCharge) >= 0.01M || Math.Abs(nOtherChg) >= 0.01M || Math.Abs(nPackageeCharge) >= 0.01M ||
                Math.Abs(nDiscountAmt) >= 0.01M || Math.Abs(nnBIllTitleRedeemPointName) >= 0.01M || Math.Abs(nTips) >= 0.01M || Math.Abs(nSurcharge) > 0.01M || Math.Abs(nDeliveryFee) > 0.01M)
            {
                str = "Sub Total:";
                str = nAmt.FormatCurrency();
                stArrCount = linelength - "Sub Total:".Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Sub Total:", str);
                escCommand.OutPutToPrinter(str);

                if (Math.Abs(nDiscountAmt) >= 0.01M)
                {
                    // ITEMLIST discounts label the row with nDiscountRate. After the loop it holds
                    // the rate of the last item discounted by 0.01 or more, so 0.15 prints
                    // Discount(15%):.
                    if (nDiscountKind == (int)DiscountKindEnum.ITEMLIST)
                        strDescription = $"Discount({nDiscountRate * 100:0.##}%):";
                    else if (nDiscountKind == (int)DiscountKindEnum.VoucherDiscount)
                        strDescription = "Voucher Discount:";
                    else
                        strDescription = "Discount:";
                    str = $"{{0}}".PaddingStringFormat(nDiscountAmt.FormatCurrency());
                    stArrCount = linelength - strDescription.Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strDescription, str);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nnBIllTitleRedeemPointName) >= 0.01M)
                {
                    strDescription = "Redeem Points:";
                    strDescription = "{0}".PaddingStringFormat(nnBIllTitleRedeemPointName.FormatCurrency());
                    stArrCount = linelength - "Redeem Points:".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Redeem Points:", strDescription);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nBillCharge) >= 0.01M)
                {
                    // The service charge label is the branch SurchargeName followed by the order's
                    // ServiceChargeRate in brackets. The other charge row uses the branch's
                    // OtherChargeRate rather than an order value.
                    strDescription = printContext.ProfileBranch.SurchargeName + "(" + Order.ServiceChargeRate.ToString("0.##") + "%):";

                    str = $"{{0}}".PaddingStringFormat(nBillCharge.FormatCurrency());
                    stArrCount = linelength - strDescription.Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strDescription, str);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nOtherChg) >= 0.01M)
                {
                    strDescription = printContext.ProfileBranch.OtherChargeName + "(" +
                                     printContext.ProfileBranch.OtherChargeRate.ToString("0.##") + "%):";

                    str = $"{{0}}".PaddingStringFormat(nOtherChg.FormatCurrency());

                    stArrCount = linelength - strDescription.Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strDescription, str);
                    escCommand.OutPutToPrinter(str);
                }
                if (Math.Abs(nPackageeCharge) >= 0.01M)
                {
                    strDescription = "Packge Charge";

                    strDescription = $"{{0}}".PaddingStringFormat(nPackageeCharge.FormatCurrency());
                    stArrCount = linelength - "Packge Charge".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Packge Charge", strDescription);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nDeliveryFee) >= 0.01M)
                {
                    strDescription = "Delivery Charge";

                    strDescription = $"{{0}}".PaddingStringFormat(nDeliveryFee.FormatCurrency());
                    stArrCount = linelength - "Delivery Charge".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Delivery Charge", strDescription);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nTips) >= 0.01M)
                {
                    strDescription = "Tips:";

                    strDescription = $"{{0}}".PaddingStringFormat(nTips.FormatCurrency());

                    stArrCount = linelength - "Tips:".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Tips:", strDescription);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nSurcharge) >= 0.01M)
                {
                    strDescription = "Surcharge:";

                    strDescription = $"{{0}}".PaddingStringFormat(nSurcharge.FormatCurrency());
                    stArrCount = linelength - "Surcharge:".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Surcharge:", strDescription);
                    escCommand.OutPutToPrinter(str);
                }

                if (Math.Abs(nSpecialCharge) >= 0.01M)
                {
                    strDescription = printContext.SysPaymentOption.SpecialChargeName;

                    strDescription = $"{{0}}".PaddingStringFormat(nSpecialCharge.FormatCurrency());
                    stArrCount = linelength - printContext.SysPaymentOption.SpecialChargeName.Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(printContext.SysPaymentOption.SpecialChargeName, strDescription);
                    escCommand.OutPutToPrinter(str);
                }
            }

            // For the listed platform MachineIDs, the computed tax and total are replaced by the
            // order's GST and PaidAmount. The breakdown above has already printed from the
            // computed values.
            if (sourceData.OrderHead.MachineID.Equals("Deliverect"))
            {
                //Deliverect平台的税和支付金额，以订单为准
                nTaxAmt = Order.GST;
                nTotalAmt = Order.PaidAmount;

            }


            if (string.Equals(Order.MachineID, "UBER", StringComparison.CurrentCultureIgnoreCase))//UberEats不去区域尾数
            {
                // Uber使用订单金额
                nTaxAmt = Order.GST;
                nTotalAmt = Order.PaidAmount;
            }
            if (string.Equals(Order.MachineID, "Panda", StringComparison.CurrentCultureIgnoreCase))//panda不去区域尾数
            {
                // Panda使用订单金额
                nTaxAmt = Order.GST;
                nTotalAmt = Order.PaidAmount;
            }

            #region 去区域尾数
            // A positive DropFraction prints as its own row and is subtracted from the total after
            // any platform override. A total of 20.03 with 0.03 dropped prints 20.00.
            if (Order.DropFraction > 0)
            {
                strDescription = "Drop the fraction:";

                strDescription = $"{{0}}".PaddingStringFormat(Order.DropFraction.FormatCurrency());
                stArrCount = linelength - "Drop the fraction:".Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Drop the fraction:", strDescription);
                escCommand.OutPutToPrinter(str);
                nTotalAmt -= Order.DropFraction;
            }
            #endregion

            // The Total row is printed in font C and uses a 20-column row, leaving 40 / 2 - 6 = 14
            // columns for the amount. With GST-included prices, the included tax is shown after
            // the total only when ShowTaxOnSalesSection is on and Iso3 is not HKG.
            if (nPriceIncludesGST)
            {
                strDescription = "Total:";

                strDescription = $"{{0}}".PaddingStringFormat(nTotalAmt.FormatCurrency());
                stArrCount = linelength / 2 - "Total:".Length;

                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Total:", strDescription);

                escCommand.SetBlackFontC();
                escCommand.OutPutToPrinter(str);
                escCommand.SetBlackFontA();
                if (printContext.ProfilePrintFormat.ShowTaxOnSalesSection && printContext.ProfileBranch.Iso3 != "HKG")
                {
                    strDescription = printContext.SysPrintOptions.GetGstName() + " Included In Total:";

                    strDescription = $"{{0}}".PaddingStringFormat(nTaxAmt.FormatCurrency());
                    stArrCount = linelength - (printContext.SysPrintOptions.GetGstName().Length + " Included In Total:".Length);
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(printContext.SysPrintOptions.GetGstName() + " Included In Total:", strDescription);
                    escCommand.OutPutToPrinter(str);
                }
            }
            else
            {
                // With GST added, the tax row comes before the total and is left out when Iso3 is
                // HKG. The label is the GST name plus a colon, with 40 - name length - 1 columns
                // for the amount.
                if (printContext.ProfileBranch.Iso3 != "HKG")
                {
                    strDescription = printContext.SysPrintOptions.GetGstName() + ":";

                    strDescription = $"{{0}}".PaddingStringFormat(nTaxAmt.FormatCurrency());
                    stArrCount = linelength - printContext.SysPrintOptions.GetGstName().Length - 1;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(printContext.SysPrintOptions.GetGstName() + ":", strDescription);

                    escCommand.OutPutToPrinter(str);
                }

                strDescription = "Total:";

                strDescription = $"{{0}}".PaddingStringFormat(nTotalAmt.FormatCurrency());
                stArrCount = linelength / 2 - "Total:".Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Total:", strDescription);

                escCommand.SetBlackFontC();

                escCommand.OutPutToPrinter(str);
                escCommand.SetBlackFontA();
            }

            nRecvAmt = 0;
            strReceipt = "";
            // Receipts are summed into nRecvAmt whether or not their rows are printed. With
            // PrintPaymentDetail each receipt gets its own row; otherwise one Paid Amount row
            // follows the loop.
            if (sourceData.RecvAccts != null && sourceData.RecvAccts.Count() != 0)
            {
                foreach (var recvAcc in sourceData.RecvAccts)
                {
                    var paymentMethod = sourceData.PaymentMethods.FirstOrDefault(x => x.Payment == recvAcc.PayBy);

                    if (printContext.ProfilePrintOption.PrintPaymentDetail)
                    {
                        // A negative CASH receipt on a positive bill is labelled Change:. Gift
                        // card receipts show GIFTCARD with their Notes in brackets, and any other
                        // receipt shows PayBy and a colon. The upper-case comparison makes gift
                        // card detection ignore case.
                        if (recvAcc.PaidAmount < 0 && recvAcc.PayBy == "CASH" && nAmt > 0)
                        {
                            strDescription = "Change:";
                        }
                        else if (recvAcc.PayBy.ToUpper().Equals("GIFTCARD"))
                        {
                            strDescription = string.Format("{0}({1})", "GIFTCARD", recvAcc.Notes);
                        }
                        else
                        {
                            strDescription = recvAcc.PayBy + ":";
                        }

                        str = $"{{0}}".PaddingStringFormat(recvAcc.PaidAmount.FormatCurrency());
                        stArrCount = linelength - strDescription.Length;
                        str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strDescription, str);

                        escCommand.OutPutToPrinter(str);
                    }
                    if (recvAcc.Notes != null && recvAcc.PayBy.ToUpper().Equals("GIFTCARD"))
                    {
                        string notes = recvAcc.Notes;
                        decimal Balance = recvAcc.GiftCardBalance - recvAcc.PaidAmount;
                        DateTime? ExpireDate = recvAcc.GiftCardExpireDate;
                    }
                    else if (paymentMethod != null && paymentMethod.LinkToDevice == LinkToDeviceEnum.WECHAT)
                    {
                        strReceipt = string.IsNullOrEmpty(recvAcc.PaymentActivityBuzId) ? recvAcc.Notes : recvAcc.PaymentActivityBuzId;
                    }
                    nRecvAmt += recvAcc.PaidAmount;
                }
                if (!printContext.ProfilePrintOption.PrintPaymentDetail)
                {
                    strDescription = "Paid Amount:";

                    strDescription = $"{{0}}".PaddingStringFormat(nRecvAmt.FormatCurrency());
                    stArrCount = linelength - "Paid Amount:".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Paid Amount:", strDescription);

                    escCommand.OutPutToPrinter(str);
                }
                // Balance is total minus received, so a total of 50 with 60 received prints -10.
                // One listed platform MachineID forces the balance to 0. The row uses font B and a
                // 20-column width.
                nBillChangeAmt = nTotalAmt - nRecvAmt;
                if (Order.MachineID.Equals("Deliverect"))
                {
                    //Deliverect平台的支付金额，Balance 为0
                    nBillChangeAmt = 0;

                }
                
                strDescription = "Balance:";

                strDescription = $"{{0}}".PaddingStringFormat(nBillChangeAmt.FormatCurrency());
                stArrCount = linelength / 2 - "Balance:".Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Balance:", strDescription);

                escCommand.SetBlackFontB();
                escCommand.OutPutToPrinter(str);
                escCommand.SetBlackFontA();
            }
            else
            {
                // With no receipts, the whole total becomes the balance, which triggers the
                // owed-amount options below when it is positive.
                nBillChangeAmt = nTotalAmt;
            }
            escCommand.OutPutToPrinter(strLine);
            // Only a positive remaining balance prints the card surcharge estimate and the tip
            // fill-in. The payment id line below prints only when nothing is owed.
            if (nBillChangeAmt > 0M)
            {
                // The estimate applies DefaultCreditCardSurchargeRate to the balance and prints a
                // new total: a balance of 50 at 1.5 percent adds 0.75, shown as 50.75 after
                // rounding. nSurcharge is overwritten here, after the order surcharge has already
                // been printed and added to the total.
                if (printContext.ProfilePrintFormat.PrintCreditCardPaymentOption && Math.Abs(printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate) >= 0.01M)
                {
                    str = "If you pay by credit card";

                    str = $"{{0,-{linelength}}}".PaddingStringFormat(str);
                    escCommand.OutPutToPrinter(str);


                    nSurcharge = nBillChangeAmt * (printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate) / 100;
                    strDescription = "Surcharge(" + printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate.ToString("0.##") + "%):";

                    str = $"{{0}}".PaddingStringFormat(nSurcharge.FormatCurrency());
                    stArrCount = linelength - strDescription.Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strDescription, str);

                    escCommand.OutPutToPrinter(str);
                    nBillChangeAmt = nBillChangeAmt + nSurcharge;
                    nBillChangeAmt = FormatHelper.RoundToCurrency(nBillChangeAmt);

                    strDescription = "Total:";

                    strDescription = $"{{0}}".PaddingStringFormat(nBillChangeAmt.FormatCurrency());
                    stArrCount = linelength / 2 - "Total:".Length;
                    str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Total:", strDescription);

                    escCommand.SetBlackFontB();
                    escCommand.OutPutToPrinter(str);
                    escCommand.SetBlackFontA();
                }
                //剩余金额   小费fill in
                if (printContext.ProfilePrintOption.PrintGratuityFillInSpaceOnBill)
                {
                    // Prints blanks for tips, a total in the local currency and a signature. Each
                    // is right-aligned in 40 columns with an empty line around it.
                    escCommand.OutPutToPrinter("");
                    str = "Tips: ___________________";
                    str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                    escCommand.OutPutToPrinter(str);


                    escCommand.OutPutToPrinter("");

                    str = "Total " + FormatHelper.LocalSystemCurrency() + ": ___________________";
                    str = $"{{0,{linelength}}}".PaddingStringFormat(str);

                    escCommand.OutPutToPrinter(str);

                    escCommand.OutPutToPrinter("");

                    str = "Signature: ___________________";
                    str = $"{{0,{linelength}}}".PaddingStringFormat(str);

                    escCommand.OutPutToPrinter(str);
                    escCommand.OutPutToPrinter("");
                }
                // A closing separator prints only when one of the two optional blocks above
                // printed.
                if ((printContext.ProfilePrintFormat.PrintCreditCardPaymentOption && (Math.Abs(printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate) >= 0.01M)) || printContext.ProfilePrintOption.PrintGratuityFillInSpaceOnBill)
                    escCommand.OutPutToPrinter(strLine);
            }
            else if (!string.IsNullOrEmpty(strReceipt)) //微信支付单号
            {
                // The receipt id prints left-aligned in 40 columns, only when the balance is zero
                // or negative and an id was captured.
                escCommand.OutPutToPrinter("");
                str = "* Wechat Pay Order ID: " + strReceipt;
                str = $"{{0,-40}}".PaddingStringFormat(str);
                escCommand.OutPutToPrinter(str);
            }
            // This section appears when any receipt is a gift card, or when the order has a
            // MemberID that is neither empty nor the text null. Members get their remaining
            // points, truncated to whole points, and their deposit balance.
            if (sourceData.RecvAccts.Any(x => x.PayBy.ToUpper().Equals("GIFTCARD")) || (!string.IsNullOrEmpty(sMemberID) && sMemberID != "null"))
            {
                if (!string.IsNullOrEmpty(sMemberID) && sMemberID != "null")
                {
                    str = "Remaining points: " + Math.Truncate(Order.PointsBalance);
                    escCommand.OutPutToPrinter(str);
                    string DepositBalance = FormatHelper.FormatCurrency(Order.DepositBalance);
                    str = "Deposit Balance: " + DepositBalance;
                    escCommand.OutPutToPrinter(str);
                }

                // Each gift card receipt prints the last four characters of Notes and the card's
                // balance after this payment, GiftCardBalance - PaidAmount. It prints only when
                // that balance is larger than 0.01 in size, the limit given by 1 / 10^2. Notes
                // must hold at least four characters, or Substring throws.
                foreach (var recvAcc in sourceData.RecvAccts.Where(x => x.PayBy.ToUpper().Equals("GIFTCARD")))
                {
                    int digit = 2;
                    decimal Balance = recvAcc.GiftCardBalance - recvAcc.PaidAmount;

                    if (!string.IsNullOrEmpty(recvAcc.Notes) && Math.Abs(Balance) > (decimal)(1 / Math.Pow(10, digit)))
                    {
                        string cardNo;
                        cardNo = recvAcc.Notes.Substring(recvAcc.Notes.Length - 4, 4);
                        string giftremain = FormatHelper.FormatCurrency(Balance);
                        str = $"{{0,-40}}".PaddingStringFormat("**GIFT CARD" + " ****" + cardNo + " BALANCE: " + giftremain);
                        escCommand.OutPutToPrinter(str);

                        if (recvAcc.GiftCardExpireDate != null)
                        {
                            str = "**GIFT CARD Expire Date: " + recvAcc.GiftCardExpireDate.Value.ToString("dd/MM/yyyy");
                            str = $"{{0,-40}}".PaddingStringFormat( str);
                            escCommand.OutPutToPrinter(str);
                        }
                    }
                }

                // The separator is skipped when the scalable footnote follows, because that block
                // ends with its own separator.
                if (!isNeedScalableNotice)
                    escCommand.OutPutToPrinter(strLine);
            }

            if (isNeedScalableNotice)
            {
                escCommand.OutPutToPrinter("# Weight quantity is manually entered.");
                escCommand.OutPutToPrinter(strLine);
            }

            // lIsNeedLine records whether any of the following info lines printed, so the section
            // ends with one separator only when it is not empty.
            bool lIsNeedLine = false;

            #region 订单支払信息
            if (printContext.ProfilePrintOption.PrintOnlineNoOnInvoiceBill)
            {
                // The online number prints only when the option is on and an online order record
                // exists for this order number.
                var onlineOrder = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(Order.OrderNo);
                if (onlineOrder != null)
                {
                    str = "Online No: " + onlineOrder.OnlineOrderId;
                    escCommand.OutPutToPrinter(str);
                    lIsNeedLine = true;
                }
            }
            #endregion
            String sPayInfo = string.Empty;


            // The member line uses the same empty and null-text rule as the balances above.
            if (!string.IsNullOrEmpty(sMemberID) && sMemberID != "null")
                sPayInfo = "Member ID: " + sMemberID;
            if (Math.Truncate(nRedeemPoints) > 0)
            {
                str = "Points: " + Math.Truncate(nRedeemPoints);
                stArrCount = linelength - str.Length;
                sPayInfo = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(sPayInfo, str);
                lIsNeedLine = true;
            }
            if (!string.IsNullOrEmpty(sPayInfo))
            {
                escCommand.OutPutToPrinter(sPayInfo);
                lIsNeedLine = true;
            }

            #region 姓名
            // The customer name prints in font B whenever it is present. Phone and address depend
            // on PrintCustomerDetailOnInvoice.
            if (!string.IsNullOrEmpty(sCustName))
            {
                escCommand.SetBlackFontB();
                escCommand.OutPutToPrinter(sCustName);
                escCommand.SetBlackFontA();
                lIsNeedLine = true;
            }
            #endregion

            if (printContext.ProfilePrintOption.PrintCustomerDetailOnInvoice)
            {
                if (!string.IsNullOrEmpty(CustTel))
                {
                    str = "Telephone: " + CustTel;
                    escCommand.OutPutToPrinter(str);
                    lIsNeedLine = true;
                }
                if (!string.IsNullOrEmpty(custAddr))
                {
                    escCommand.OutPutToPrinter(custAddr);
                    lIsNeedLine = true;
                }
            }

            // With PrintNoteOnBill, the notes are matched against two patterns. When both marker
            // words appear, the part from the last marker prints the word before the colon with #
            // and the pickup number in font B, then the free text, then any text before the
            // marker. Otherwise the second pattern alone gives the same two lines, and unmatched
            // notes print unchanged. Errors are logged and the bill continues. The separator flag
            // is set even when Notes is null.
            if (printContext.SysPrintOptions.PrintNoteOnBill)
            {
                try
                {
                    //Panda:Grab Food #18591 Pickup_No:139
                    if (Order.Notes != null)
                    {
                        String regPattern = @"(?=.*Panda:)(?=.*Pickup_No:).*";
                        String regPattern1 = @"(?<a>\w+):(?<b>.+) Pickup_No:(?<c>\d+)";
                        Match m = Regex.Match(Order.Notes, regPattern);
                        Match m1 = Regex.Match(Order.Notes, regPattern1);

                        if (m.Success)
                        {
                            int i1 = Order.Notes.LastIndexOf("Panda:");
                            if (i1 >= 0)
                            {
                                String str2 = Order.Notes.Substring(0, i1);
                                Match m2 = Regex.Match(Order.Notes.Substring(i1), regPattern1);
                                if (m2.Success)
                                {
                                    escCommand.SetBlackFontB();
                                    escCommand.OutPutToPrinter(m2.Groups["a"].Value + " #" + m2.Groups["c"].Value);
                                    escCommand.SetBlackFontA();
                                    escCommand.OutPutToPrinter(m2.Groups["b"].Value);
                                }
                                if (str2 != null && str2 != "")
                                {
                                    escCommand.OutPutToPrinter(str2);
                                }
                            }
                        }
                        else if (m1.Success)
                        {
                            escCommand.SetBlackFontB();
                            escCommand.OutPutToPrinter(m1.Groups["a"].Value + " #" + m1.Groups["c"].Value);
                            escCommand.SetBlackFontA();
                            escCommand.OutPutToPrinter(m1.Groups["b"].Value);
                        }
                        else
                        {
                            escCommand.OutPutToPrinter(Order.Notes);
                        }

                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex);
                }
                lIsNeedLine = true;
            }

            if (lIsNeedLine)
            {
                escCommand.SetBlackFontA();
                escCommand.OutPutToPrinter(strLine);
            }

            #region ORDERNO
            // The bottom order number uses the same long and short forms as the top version and
            // shows only when the top option is off.
            if (printContext.ProfilePrintOption.PrintBillNo && !printContext.ProfilePrintOption.PrintOrderNumberOnBillTop)
            {
                escCommand.SetBlackFontB();
                str = "Order Number: ";
                if (!printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
                {
                    str += printContext.PrintJob.BusinessNo.Substring(6, 4);
                }
                else
                {
                    var OrderNo1 = (Convert.ToInt32(printContext.PrintJob.BusinessNo.Substring(7, 3)));
                    OrderNo1 %= 100;
                    if (OrderNo1 == 0)
                    {
                        OrderNo1 = 100;
                    }
                    str += OrderNo1.ToString().PadLeft(3, '0');
                }

                escCommand.OutPutToPrinter(str);
                escCommand.SetBlackFontA();
                escCommand.OutPutToPrinter(strLine);
            }
            #endregion

            #region 打印账单条款
            // Only the first print condition record is used. Its BillCondition, when not blank, is
            // laid out by StringUtils.MiddleString in 40 columns.
            var printCondition = PrintConditionService.ListAll().FirstOrDefault();
            if (printCondition != null)
            {
                var billCondition = printCondition.BillCondition;
                if (!string.IsNullOrWhiteSpace(billCondition))
                {
                    stArrCount = billCondition.Length;
                    str = StringUtils.MiddleString(billCondition, linelength, "\n");
                    escCommand.OutPutToPrinter(str);
                }
            }
            #endregion
            // The membership QR code is added only when the option is on and the configured web
            // server URL is not blank. The code's URL carries the request's MerchantId as a query
            // value and is centred, then alignment returns to left.
            if (printContext.ProfilePrintOption.PrintMembershipQrcodeOnBill)
            {
                string url = QuokkaStaticConfig.Settings.WombatWebServerUrl;
                if (!string.IsNullOrWhiteSpace(url))
                {
                    url = url + "/wombat/cardGuide?merchantId=" + RequestContext.MerchantId;
                    escCommand.SetAlignCenter();
                    escCommand.AddQRCode(url);
                    escCommand.SetAlignLeft();
                    escCommand.OutPutToPrinter(" ");
                    if (!string.IsNullOrEmpty(printContext.ProfilePrintOption.PrintMembershipDescriptionOnBill))
                    {
                        string d = printContext.ProfilePrintOption.PrintMembershipDescriptionOnBill;
                        // The description is indented only when it is shorter than 20 characters,
                        // by (40 - length) / 4 blanks, so 12 characters get 7. Longer text prints
                        // unindented; both print in font B.
                        if (linelength - d.Length * 2 > 0)
                        {
                            int lpad = ((linelength - d.Length) / 4);
                            str = ($"{{0,-{lpad}}}{{1}}").PaddingStringFormat("",d);
                        }
                        else
                        {
                            str = d;
                        }
                        escCommand.SetBlackFontB();
                        escCommand.OutPutToPrinter(str);
                        escCommand.OutPutToPrinter(" ");
                    }
                }
            }

           
            // Returns the same instance that was passed in. Feed and cut are added by the calling
            // method.
            return escCommand;
        }
        /// <summary>
        /// Builds a fresh command for a bill limited to one split payment. Only order items whose
        /// IDNo appears in command.Items print, with the quantity taken from that split item's
        /// PaidQty. The layout is a shorter form of PrintOutPro with '-' separators and no logo,
        /// charges or customer details. The total comes from the split's payments, and any gap
        /// between that total and items plus added tax prints as Other Charges. It ends with the
        /// bill conditions and a partial cut.
        /// </summary>
        private Hardware.Commands.EscCommand PrintOutPro2(PrintContext printContext, PrinterDeviceItem defaultPrinter, BillPrintSourceData sourceData, SplitPayCommand command)
        {
            var sWeightUnit = printContext.SysPrintOptions.WeightUnit;
            if (string.IsNullOrEmpty(sWeightUnit))
            {
                sWeightUnit = "kg";
            }
            var escCommand = new Hardware.Commands.EscCommand(printContext.PrinterDevice.SupportChinese, defaultPrinter.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            int stArrCount;
            string str, strLine, strTemp;
            string TalbeNo;
            string strBuf = "";
            decimal nAmt = default(decimal), nTaxAmt, nPrice;
            decimal nDiscountRate, nQty, nGSTRate;
            int nDiscountKind;
            decimal nDiscountAmt, nBalance;
            bool nPriceIncludesGST = false;
            int linelength;

            linelength = 40;
            strLine = "";
            for (var i1 = 1; i1 <= linelength; i1++)
            {
                strLine = strLine + "-";
            }
            
            str = $"{{0,-{(linelength - 8) / 4}}}{{1}}".PaddingStringFormat("", "BILL");
            escCommand.SetBlackFontB();
            escCommand.OutPutToPrinter(str);
            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(strLine);
            var Order = sourceData.OrderHead;
            strTemp = Order.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");
            // The table label is taken for every bill kind here, and the quick-sale pager check
            // below reads it.
            TalbeNo = string.IsNullOrEmpty(Order.TeamTables) ? Order.TableNo : Order.TeamTables;
            if (printContext.ProfilePrintOption.PrintTimeOnInvoice)
            {
                strTemp = Order.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");
            }
            else
            {
                strTemp = Order.OrderDate.ToString("dd/MM/yyyy");
            }
            if (printContext.ProfilePrintOption.PrintBillNo)
            {
                str = "No: " + printContext.PrintJob.BusinessNo;
                stArrCount = linelength - strTemp.Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(strTemp, str);
            }
            else
            {
                str = strTemp;
            }
            escCommand.OutPutToPrinter(str);

            if (Order.Persons > 0)
            {
                strTemp = Order.Persons.ToString();
                if (Order.Kids >= 1) strTemp += "," + Order.Kids;
                str = "People: " + strTemp;
                escCommand.OutPutToPrinter(str);
            }
            if (printContext.ProfilePrintOption.PrintServicePeopleNameOnInvoice)
            {
                str = "Staff: " + Order.ServicePerson;
                escCommand.OutPutToPrinter(str);
            }

            str = "";
            if (Order.BillKind == BillKindEnum.TableService)
            {
                if (printContext.ProfilePrintOption.PrintTableNo && !string.IsNullOrEmpty(TalbeNo)) //打印台号
                    str = "Table: " + TalbeNo .Replace(" ", "");
            }
            else if (Order .BillKind == BillKindEnum.QuickSale)
            {
                // With pagers enabled, a quick sale whose table label is non-empty and is neither
                // of two fixed texts prints Pager#. Otherwise it prints the eat-in or take-away
                // label, and online orders add the table label right-aligned in the remaining
                // columns.
                if (printContext.ProfileGeneral.EnablePagerFunction && TalbeNo != "" && TalbeNo != "QuickSale" && TalbeNo != "Take away")
                {
                    str = "Pager#: " + TalbeNo;
                }
                else
                {
                    if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                    {
                        if (Order.Delivery)
                        {
                            str = "Eat In";
                        }
                        else
                        {
                            str = "Take Away";
                        }
                    }
                    else
                    {
                        str = "Quick Sale";
                    }
                    if (Order.SourceKind == SourceKindEnum.Online) //打印订单号
                    {
                        strTemp = TalbeNo;
                        stArrCount = linelength - str.Length;
                        str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(str, strTemp);
                    }
                }
            }
            else if (Order.Delivery)
                str += "Delivery";
            else if (Order.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                str += "Pickup";
            else
                str += "TakeAway";

            if (!string.IsNullOrEmpty(str)) //打印订单类型
            {
                
                escCommand.OutPutToPrinter(str);
            }
            
            escCommand.SetBlackFontA();
            nPriceIncludesGST = Order.PriceIncludesGST;
            var nBillKind = Order.BillKind;
            nGSTRate = Order.CurrentGSTRate;

            nDiscountKind = (int)Order.DiscountKind;
            nDiscountRate = 0;
            nAmt = 0;
            nTaxAmt = 0;
            nDiscountAmt = 0;

            if (Order.OrderItems != null && Order.OrderItems.Count() > 0)
            {
                escCommand.OutPutToPrinter(strLine);

                var printOrderItems = Order.OrderItems;

                if (printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill)
                {
                    printOrderItems = new OrderItemConsolide().ConsolideSameInstructionItem(Order.OrderItems, printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill);
                }

                if (printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill)
                {
                    printOrderItems = new OrderItemConsolide().ConsolideSameItem(printOrderItems, printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill);
                }

                foreach (var orderItem in printOrderItems)
                {
                    // Matching uses IDNo, so an item whose IDNo is absent from command.Items
                    // prints nothing and adds nothing to the amounts.
                    var saleItem = command.Items.FirstOrDefault(x => x.IDNo == orderItem.IDNo);

                    if (saleItem != null)
                    {
                        var menuItem = sourceData.MenuItems.FirstOrDefault(x => x.ItemCode == orderItem.ItemCode);
                        if (menuItem != null)
                        {
                            
                            if (printContext.ProfilePrintFormat.OrderListDescription != 2 || string.IsNullOrEmpty(menuItem.Description2))
                                str = menuItem.Description1;
                            else
                                str = menuItem.Description2;
                            if (menuItem.Multiple)
                            {
                                strTemp = "";
                                switch (orderItem.PriceSelect)
                                {
                                    case 0:
                                        strTemp = menuItem.SubDescription;
                                        break;
                                    case 1:
                                        strTemp = menuItem.SubDescription1;
                                        break;
                                    case 2:
                                        strTemp = menuItem.SubDescription2;
                                        break;
                                    case 3:
                                        strTemp = menuItem.SubDescription3;
                                        break;
                                }
                                if (!string.IsNullOrEmpty(strTemp))
                                    str = str + " / " + strTemp;
                            }
                            str = orderItem.Condition.ToDescription() + str;
                            if (menuItem.Scalable && orderItem.ManuallyEnterWeight)
                            {
                                str = "#" + str;
                            }
                            // Name wrapping works as in PrintOutPro, but the slices are not padded
                            // to 40 columns.
                            strBuf = str.Substring(0, linelength < str.Length ? linelength : str.Length);
                            stArrCount = linelength;
                            escCommand.OutPutToPrinter(strBuf);
                            if (!string.IsNullOrEmpty(str))
                            {
                                while (str.Length > stArrCount)
                                {
                                    strBuf = str.Substring(stArrCount, linelength + stArrCount > str.Length ? str.Length - stArrCount : linelength);
                                    stArrCount += linelength;
                                    escCommand.OutPutToPrinter(strBuf);
                                }
                            }

                            if (printContext.ProfilePrintFormat.OrderListDescription == 0 && menuItem.Description1 != menuItem.Description2)
                            {
                                stArrCount = 0;
                                str = menuItem.Description2;
                                if (!string.IsNullOrEmpty(str))
                                {
                                    while (str.Length > stArrCount)
                                    {
                                        strBuf = str.Substring(stArrCount, linelength + stArrCount > str.Length ? str.Length - stArrCount : linelength);
                                        stArrCount += linelength;
                                        escCommand.OutPutToPrinter(strBuf);
                                    }
                                }
                            }
                            if (printContext.ProfilePrintOption.PrintSpellInstructionOnBill && !string.IsNullOrEmpty(orderItem.SpecialOrder))
                            {
                                str = ">>" + orderItem.SpecialOrder;
                                stArrCount = 0;
                                if (!string.IsNullOrEmpty(str))
                                {
                                    while (str.Length > stArrCount)
                                    {
                                        strBuf = str.Substring(stArrCount, linelength + stArrCount > str.Length ? str.Length - stArrCount : linelength);
                                        stArrCount += linelength;
                                        escCommand.OutPutToPrinter(strBuf);
                                    }
                                }
                            }
                            // Amounts use the split's PaidQty. Tax uses the same included or added
                            // formulas as PrintOutPro, with the item's TaxRate.
                            nQty = saleItem.PaidQty;
                            nGSTRate = orderItem.TaxRate;
                            nPrice = orderItem.Price;
                            nAmt = nAmt + nPrice * nQty;
                            if (nDiscountKind == (int)DiscountKindEnum.ITEMLIST || nDiscountKind == (int)DiscountKindEnum.ItemDiscount)
                            {
                                if (orderItem.Discount >= 0.01M)
                                {
                                    nDiscountRate = orderItem.Discount / 100;
                                    decimal nPriceTemp;
                                    nPriceTemp = nPrice * (1 - nDiscountRate);
                                    nDiscountAmt = nDiscountAmt + (nPrice - nPriceTemp) * nQty;
                                    if (nPriceIncludesGST)
                                        nTaxAmt = nTaxAmt + nPriceTemp * nQty * (1 - 1 / (1 + nGSTRate / 100));
                                    else
                                        nTaxAmt = nTaxAmt + nQty * nPriceTemp * (nGSTRate / 100);
                                }
                                else // item折扣为0
                                {
                                    if (nPriceIncludesGST)
                                        nTaxAmt = nTaxAmt + nPrice * nQty * (1 - 1 / (1 + nGSTRate / 100));
                                    else
                                        nTaxAmt = nTaxAmt + nQty * nPrice * (nGSTRate / 100);
                                }
                            }
                            else // orde级别折扣
                            {
                                if (nPriceIncludesGST)
                                    nTaxAmt = nTaxAmt + nPrice * nQty * (1 - 1 / (1 + nGSTRate / 100));
                                else
                                    nTaxAmt = nTaxAmt + nQty * nPrice * (nGSTRate / 100);
                            }
                            // Quantity lines print only for a nonzero quantity with a nonzero
                            // price.
                            if (Math.Abs(nQty) > 0 && Math.Abs(nPrice) > 0)
                            {
                                if (!menuItem.Scalable)
                                {
                                    str = nQty.ToString("0.###") + " X " + nPrice.FormatCurrency() + " = " + (nPrice * nQty).FormatCurrency();
                                    str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                                    escCommand.OutPutToPrinter(str);
                                }
                                else
                                {
                                    if (!orderItem.ManuallyEnterWeight && menuItem.TareWeight >= (decimal)1.0)
                                    {
                                        str = "Preset Tare {0} Grams Removed".PaddingStringFormat(Math.Truncate(menuItem.TareWeight));
                                        escCommand.OutPutToPrinter(str);
                                        str = "{0}{1} NET".PaddingStringFormat(nQty.ToString("0.###"), sWeightUnit) + " X " + nPrice.FormatCurrency() + "/" + sWeightUnit + "= " + (nPrice * nQty).FormatCurrency();
                                        str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                                        escCommand.OutPutToPrinter(str);
                                    }
                                    else
                                    {
                                        str = "{0}{1}".PaddingStringFormat(nQty.ToString("0.###"), sWeightUnit) + " X " + nPrice.FormatCurrency() + "/" + sWeightUnit + " = " + (nPrice * nQty).FormatCurrency();
                                        str = $"{{0,{linelength}}}".PaddingStringFormat(str);
                                        escCommand.OutPutToPrinter(str);
                                    }

                                }
                            }
                        }
                    }
                }
                escCommand.OutPutToPrinter(strLine);
            }
            decimal totalAmt = 0;
            if(command.PaymentItems != null)
            {
                // The split total is the paid amounts minus ChangeAmount and RoundingAmount, and
                // it stays 0 without PaymentItems. Paid 60, change 5 and rounding 0 give 55.
                totalAmt = command.PaymentItems.Sum(x => x.PaidAmount) - command.ChangeAmount - command.RoundingAmount;
            }

            str = "Amount:";

            str = FormatHelper.FormatCurrency(nAmt);
            // The Amount, tax, Other Charges and Total rows all use 20-column rows, with 40 / 2
            // minus the label length left for the amount.
            stArrCount = linelength / 2 - "Amount:".Length;
            str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Amount:", str);
            escCommand.OutPutToPrinter(str);
            // The balance is what the split total covers beyond the items and, with GST added and
            // Iso3 not HKG, beyond the item tax. 55 - 45 - 4.50 leaves 5.50, printed as Other
            // Charges. A zero or negative balance prints nothing.
            nBalance = totalAmt - nAmt;

            if (nPriceIncludesGST == false && printContext.ProfileBranch.Iso3 != "HKG")
            {
                str = printContext.SysPrintOptions.GetGstName() + ":";
                str = FormatHelper.FormatCurrency(nTaxAmt);
                stArrCount = linelength / 2 - (printContext.SysPrintOptions.GetGstName() + ":").Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat(printContext.SysPrintOptions.GetGstName() + ":", str);
                escCommand.OutPutToPrinter(str);
                nBalance = nBalance - nTaxAmt;
            }
            if (nBalance > 0)
            {
                str = FormatHelper.FormatCurrency(nBalance);
                stArrCount = linelength / 2 - "Other Charges:".Length;
                str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Other Charges:", str);
                escCommand.OutPutToPrinter(str);
            }
            str = FormatHelper.FormatCurrency(totalAmt);
            stArrCount = linelength / 2 - "Total:".Length;
            str = $"{{0}}{{1,{stArrCount}}}".PaddingStringFormat("Total:", str);

            escCommand.OutPutToPrinter(str);
            escCommand.OutPutToPrinter(strLine);
            var printCondition = PrintConditionService.ListAll().FirstOrDefault();
            if (printCondition != null)
            {
                var billCondition = printCondition.BillCondition;
                if (!string.IsNullOrWhiteSpace(billCondition))
                {
                    stArrCount = billCondition.Length;
                    str = StringUtils.MiddleString(billCondition, linelength, "\n");
                    escCommand.OutPutToPrinter(str);
                }
            }


            // Only a partial cut ends the split bill. Unlike the callers of PrintOutPro, this
            // method feeds no FeedLines before the cut.
            escCommand.AddFeedPaperCutPartial();
            return escCommand;
        }
        #endregion
    }
}
