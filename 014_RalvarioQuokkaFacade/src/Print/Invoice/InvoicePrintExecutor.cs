/*
 * Builds the ESC command stream for a customer invoice of one order. Print resolves the job
 * machine's default printer, loads the order and its lookups into an InvoicePrintSourceData, and
 * assigns an invoice number if the order has none. PrintOutWithEFTPOS then decides how many
 * invoice copies to lay out, based on the order's EFT transactions and the machine's terminal
 * pairings. PrintOutPro appends each copy to the same EscCommand. Each copy has the header, item
 * lines with per-item tax and discount, totals, payments and balance, then footer notes.
 * PrintOutPro2 lays out a split-payment invoice from a SplitPayCommand, counting only the
 * quantities that command paid for.
 */
using Ninject;
using System;
using System.Linq;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Facade.Print.JobList;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.Invoice
{
    /// <summary>
    /// Print executor for invoice jobs. Its services come in through Ninject property injection, so
    /// none of them is set until the kernel has injected the instance.
    /// </summary>
    public class InvoicePrintExecutor : IPrintExecutor
    {
        /// <summary>
        /// Supplies the order header with its items, and assigns the invoice code when the order
        /// has none yet.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public IMenuItemService MenuItemService { get; set; }
        [Inject]
        public IMenuCategoryService MenuCategoryService { get; set; }

        /// <summary>
        /// Receipt lines (payments) recorded against the order, read by business number and printed
        /// in the payment section.
        /// </summary>
        [Inject]
        public IRecvAcctService RecvAcctService { get; set; }

        [Inject]
        public IPaymentMethodService PaymentMethodService { get; set; }

        [Inject]
        public IPrintConditionService PrintConditionService { get; set; }

        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository { get; set; }

        /// <summary>
        /// EFT transactions of the order; they decide whether the invoice is printed once or as one
        /// copy per receipt that must be printed.
        /// </summary>
        [Inject]
        public IEftTransactionActiveService EftTransactionActiveService { get; set; }

        /// <summary>
        /// Pairing of the job's machine with a terminal sequence; only pairs flagged
        /// IntegratedReceipt make the invoice follow the EFT receipts.
        /// </summary>
        [Inject]
        public IEftMachinePairService EftMachinePairService { get; set; }

        /// <summary>
        /// Looked up only when PrintOnlineNoOnInvoiceBill is on, to print the online order id in
        /// the footer.
        /// </summary>
        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService { get; set; }

        /// <summary>
        /// No pre-check is done for invoices; every job passes validation and all failure cases are
        /// reported by Print instead.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        /// <summary>
        /// Returns a NoPrintResult with a message when the printer, the order or an invoice number
        /// cannot be obtained. Otherwise it returns a result holding one printer item with the
        /// built command.
        /// </summary>
        public PrintBuildResult Print(PrintContext printContext)
        {
            // The printer is picked by the machine that raised the job, not by the order's own
            // machine.
            var defaultPrinter = printContext.GetDefaultPrinter(printContext.PrintJob.MachineID);
            if (defaultPrinter == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Printer_No_Found));
            }

            var inv_source_data = new InvoicePrintSourceData();
            // The job's BusinessNo is the order number; the same value keys the receipt lookup
            // below.
            inv_source_data.OrderHead = OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            if (inv_source_data.OrderHead == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Order_No_Found));
            }

            // Menu items are fetched once for the distinct item codes. All later description,
            // category and scale checks search this list, and items with no match are left out of
            // the invoice.
            inv_source_data.MenuItems = MenuItemService.ListByItemCodes(inv_source_data.OrderHead.OrderItems.Select(x => x.ItemCode).Distinct().ToList());
            inv_source_data.RecvAccts = RecvAcctService.ListByParentId(printContext.PrintJob.BusinessNo);
            // Categories are derived from the loaded menu items rather than the order items. An
            // order item whose code has no menu item therefore contributes no category either.
            inv_source_data.MenuCategories = MenuCategoryService.ListByCategoryCodes(inv_source_data.MenuItems.Select(x => x.CategoryCode).Distinct().ToList());
            // All payment methods are loaded so each receipt line can be matched to its method by
            // PayBy. The LinkToDevice value of that method drives the EFTPOS and WeChat rules.
            inv_source_data.PaymentMethods = PaymentMethodService.ListAll();
            // An order without an invoice number gets one generated from its order number and the
            // branch initial. The value is written onto the loaded header so the printed "No:"
            // shows it.
            if (string.IsNullOrWhiteSpace(inv_source_data.OrderHead.InvoiceNo))
            {
                // A blank code from the service is reported with the order-not-found message, and
                // nothing is printed.
                var orderInvoiceNo = OrderService.InitOrderInvoiceCode(inv_source_data.OrderHead.OrderNo, printContext.ProfileBranch.Initial);
                if (string.IsNullOrWhiteSpace(orderInvoiceNo))
                {
                    return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Order_No_Found));
                }

                inv_source_data.OrderHead.InvoiceNo = orderInvoiceNo;
            }

            // All copies are concatenated into this single command, so the result carries one
            // printer item, however many invoices it contains.
            var commandPrint = PrintOutWithEFTPOS(printContext, defaultPrinter, inv_source_data);
            var printResult = new PrintBuildResult() { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                                .AddItem(defaultPrinter, commandPrint, 1);
            return printResult;
        }

        /// <summary>
        /// Nothing is done after the job prints; the invoice number was already stored before the
        /// layout step.
        /// </summary>
        public void AfterPrinted(PrintJob printJob)
        {

        }

        #region Print out bill + eftpos

        /// <summary>
        /// Chooses between one plain invoice and up to two invoices per terminal group that follow
        /// EFT receipts. Each copy is appended to the same command through PrintOutPro.
        /// Transactions with Seq equal to POS2 pair with machine sequence 2, and all others pair
        /// with sequence 1. So at most four copies are produced, and at least one plain copy when
        /// no EFT copy qualifies.
        /// </summary>
        private EscCommand PrintOutWithEFTPOS(PrintContext printContext, PrinterDeviceItem defaultPrinter, InvoicePrintSourceData sourceData)
        {
            string lineAA = "";
            for (int idx = 1; idx <= 40; idx++)
            {
                lineAA += "=";
            }

            // Created once here and passed by ref to each PrintOutPro call, which appends feed,
            // body and cut. Several invoices thus end up in one stream, each ending in its own
            // partial cut.
            EscCommand command = new EscCommand(printContext.PrinterDevice.SupportChinese, defaultPrinter.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);

            // Set only when at least one EFT-driven copy was appended; otherwise a single normal
            // invoice is printed at the end.
            var isPrint = false;
            // Ordering by CreateAt makes the LastOrDefault and Last calls below pick the most
            // recently created matching transaction.
            List<EftTransactionActive> eftTransactionActives = EftTransactionActiveService.ListTransactionDataByOrder(sourceData.OrderHead.OrderNo).OrderBy(x=>x.CreateAt).ToList();
            if (eftTransactionActives != null && eftTransactionActives.Count() > 0)
            {
                // The split follows the Seq value: POS2 entries go to the sequence-2 pairing,
                // every other Seq value to the sequence-1 pairing.
                List<EftTransactionActive> currentData = eftTransactionActives.Where(item => item.Seq == (int)SeqEnum.POS2).ToList();
                List<EftTransactionActive> afterData = eftTransactionActives.Where(item => item.Seq != (int)SeqEnum.POS2).ToList();
                if (currentData != null && currentData.Count() > 0)
                {
                    // The pair is looked up for the job's machine with sequence 2. Without a pair,
                    // or with IntegratedReceipt false, this group adds no copies.
                    EftMachinePair eftMachinePairOfCurrent = EftMachinePairService.GetPairByMachineIDAndSeq(printContext.PrintJob.MachineID, 2);
                    if (eftMachinePairOfCurrent != null && eftMachinePairOfCurrent.IntegratedReceipt)
                    {
                        // True when any transaction in the group succeeded. In that case up to two
                        // copies are chosen, the latest successful refund and the latest
                        // successful sale, each needing IsNeedPrint and a non-blank customer
                        // receipt.
                        var isRefund = currentData.Any(x => x.PayStatus == PayActivityStatusEnum.Success);
                        IList<EftTransactionActive> waitPrints = new List<EftTransactionActive>();
                        if (isRefund)
                        {
                            // Latest successful refund that still needs printing and has customer
                            // receipt text; it yields a copy printed with the refund layout.
                            var rd = currentData.LastOrDefault(x =>
                                x.IsRefund
                                && x.PayStatus == PayActivityStatusEnum.Success
                                && x.IsNeedPrint()
                                && !string.IsNullOrWhiteSpace(x.CustomerReceipt));
                            if (rd != null)
                            {
                                waitPrints.Add(rd);
                            }

                            // Latest successful non-refund with printable receipt text; it yields
                            // a normal invoice copy.
                            var sd = currentData.LastOrDefault(x =>
                                !x.IsRefund
                                && x.PayStatus == PayActivityStatusEnum.Success
                                && x.IsNeedPrint()
                                && !string.IsNullOrWhiteSpace(x.CustomerReceipt));
                            if (sd != null)
                            {
                                waitPrints.Add(sd);
                            }
                        }
                        else
                        {
                            // With no successful transaction, only the latest one that needs
                            // printing and has receipt text is used, whatever its status.
                            var tr = currentData.Where(x => x.IsNeedPrint() && !string.IsNullOrWhiteSpace(x.CustomerReceipt));
                            if (tr.Count() > 0)
                            {
                                waitPrints.Add(tr.Last());
                            }
                        }

                        // Re-filters with the same printability test and orders by creation time,
                        // so a refund made after the sale prints after the sale's copy.
                        var tempCurrentPrints = waitPrints
                            .Where(x => x.IsNeedPrint() && !string.IsNullOrWhiteSpace(x.CustomerReceipt))
                            .OrderBy(x => x.CreateAt);
                        foreach (var eftTransactionActive in tempCurrentPrints)
                        {
                            // Each copy takes its refund flag from the transaction, which switches
                            // the title, minus signs and payment filtering inside PrintOutPro.
                            PrintOutPro(printContext, defaultPrinter, sourceData, ref command, eftTransactionActive.IsRefund);
                            isPrint = true;
                        }
                    }
                }
                // Same selection as above for the transactions of the other sequence, checked
                // against the machine's sequence-1 pairing.
                if (afterData != null && afterData.Count() > 0)
                {
                    EftMachinePair eftMachinePairOfAfter = EftMachinePairService.GetPairByMachineIDAndSeq(printContext.PrintJob.MachineID, 1);
                    if (eftMachinePairOfAfter != null && eftMachinePairOfAfter.IntegratedReceipt)
                    {
                        // Same rule as the first group: any success in this group switches to
                        // picking the latest successful refund and sale separately.
                        var isRefund = afterData.Any(x => x.PayStatus == PayActivityStatusEnum.Success);
                        IList<EftTransactionActive> waitPrints = new List<EftTransactionActive>();
                        if (isRefund)
                        {
                            var rd = afterData.LastOrDefault(x =>
                                x.IsRefund
                                && x.PayStatus == PayActivityStatusEnum.Success
                                && x.IsNeedPrint()
                                && !string.IsNullOrWhiteSpace(x.CustomerReceipt));
                            if (rd != null)
                            {
                                waitPrints.Add(rd);
                            }

                            var sd = afterData.LastOrDefault(x =>
                                !x.IsRefund
                                && x.PayStatus == PayActivityStatusEnum.Success
                                && x.IsNeedPrint()
                                && !string.IsNullOrWhiteSpace(x.CustomerReceipt));

                            if (sd != null)
                            {
                                waitPrints.Add(sd);
                            }
                        }
                        else
                        {
                            var tr = afterData.Where(x => x.IsNeedPrint() && !string.IsNullOrWhiteSpace(x.CustomerReceipt));
                            if (tr.Count() > 0)
                            {
                                waitPrints.Add(tr.Last());
                            }
                        }

                        var tempCurrentPrints = waitPrints
                          .Where(x => x.IsNeedPrint() && !string.IsNullOrWhiteSpace(x.CustomerReceipt))
                          .OrderBy(x => x.CreateAt);
                        foreach (var eftTransactionActive in tempCurrentPrints)
                        {
                            PrintOutPro(printContext, defaultPrinter, sourceData, ref command, eftTransactionActive.IsRefund);
                            isPrint = true;
                        }
                    }
                }
            }

            // Falls back to one normal invoice when no group has an integrated pairing or no
            // transaction qualified for printing.
            if (!isPrint)
            {
                PrintOutPro(printContext, defaultPrinter, sourceData, ref command);
            }

            return command;
        }
        #endregion

        #region Print out bill

        /// <summary>
        /// Appends one full invoice for sourceData to command and returns the same command. It
        /// reads the shared order header, receipts and lookups, and also replaces head.OrderItems
        /// with a filtered and sorted list. When called several times on the same source data,
        /// later calls start from that list. The filters and sorts give the same result when
        /// applied again. isRefund prints the REFUND title, prefixes money lines with "-", and
        /// changes which receipts count as payments.
        /// </summary>
        private EscCommand PrintOutPro(PrintContext printContext,
                    PrinterDeviceItem defaultPrinter,
                    InvoicePrintSourceData sourceData,
                    ref EscCommand command,
                    bool isRefund = false)
        {
            string sub_total_text = "";
            string str1 = "";
            string area = "";
            string table = "";
            string itemDesc = "";
            string space1 = "";
            string discountText = "";
            decimal discountRate = 0;
            decimal balanceamount = 0;
            //計價單位
            string weightUnit = printContext.SysPrintOptions.WeightUnit;
            // Falls back to "kg" when no weight unit is configured; the unit appears on every
            // scaled item's quantity line.
            if (string.IsNullOrEmpty(weightUnit))
            {
                weightUnit = "kg";
            }

            string minusStr = "";
            // Only the money lines of the subtotal and total block get this prefix; item lines and
            // the payment lines keep their own sign.
            if (isRefund)
            {
                minusStr = "-";
            }

            // Layout width in characters. Column padding, the 40-character wrap of descriptions
            // and the divider all assume it. Totals printed in the larger font pad to n / 2, which
            // is 20.
            int n = 40;
            string lineAA = "";
            for (int idx = 1; idx <= 40; idx++)
            {
                lineAA += "=";
            }

            // Leading feed comes first, then the merchant logo, both before any text.
            command.AddFeed(command.FirstFeedLines);

            //打印商户ＬＯＧＯ
            CommonPrinterUtil.PrintLogoToPOSPrinter(printContext, ref command);

            // The order number can appear at the top, in a larger font, only when both
            // PrintOrderNoOnTaxInvoice and PrintOrderNumberOnInvoiceTop are set. With only the
            // first flag, it is printed near the end instead.
            OrderHead head;
            bool priceIncludesGst;
            if (printContext.ProfilePrintOption.PrintOrderNoOnTaxInvoice && printContext.ProfilePrintOption.PrintOrderNumberOnInvoiceTop)
            {
                command.SetBlackFontC();

                space1 = "Your order number is";
                command.OutPutToPrinter(space1);
                command.OutPutToPrinter(" ");

                // BusinessNo must have at least 10 characters, and its characters at positions 7
                // to 9 must parse as an integer, or Substring or Convert throws.
                if (printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
                {
                    // Keeps the last two digits and shows 100 instead of 0. For example, "045"
                    // gives 45 and prints "045", "123" gives 23 and prints "023", and "200" gives
                    // 0 and prints "100".
                    int num1 = Convert.ToInt32(printContext.PrintJob.BusinessNo.Substring(7, 3));
                    num1 = num1 % 100;
                    if (num1 == 0)
                    {
                        num1 = 100;
                    }

                    space1 = FormatHelper.PaddingStringFormat("{0}", num1.ToString().PadLeft(3, '0'));
                }
                else
                {
                    // Without the short form, four characters starting at position 6 are printed
                    // as the order number.
                    space1 = printContext.PrintJob.BusinessNo.Substring(6, 4);
                }

                // Centres the number by left padding. On a non-thermal printer, for "0045" the pad
                // is (20 - 4) / 2 = 8 spaces. A thermal printer switches to font G and centres
                // within 14, which gives (14 - 4) / 2 = 5 spaces.
                if (!defaultPrinter.Thermal)
                {
                    space1 = FormatHelper.PaddingStringFormat("{0,-" + ((20 - space1.Length) / 2).ToString() + "}{1}", "", space1);
                    command.OutPutToPrinter(space1);
                }
                else
                {
                    command.SetBlackFontG();
                    space1 = FormatHelper.PaddingStringFormat("{0,-" + ((14 - space1.Length) / 2).ToString() + "}{1}", "", space1);
                    command.OutPutToPrinter(space1);
                }

                command.SetBlackFontC();
                command.OutPutToPrinter(" ");
                command.SetBlackFontA();
                command.OutPutToPrinter(lineAA);
                command.OutPutToPrinter(" ");
            }

            command.SetBlackFontA();
            // The shared bill head (branch details) is printed in font A between dividers, before
            // the invoice title.
            CommonPrinterUtil.PrintBillHead(printContext, ref command);

            command.OutPutToPrinter(lineAA);
            command.SetBlackFontB();
            //发票类型
            str1 = "TAX INVOICE";
            // Branches whose Iso3 is HKG or BGD get the plain "INVOICE" title. The same two codes
            // also suppress the tax line and the tax-free footnote further down.
            if (printContext.ProfileBranch.Iso3 == "HKG" || printContext.ProfileBranch.Iso3 == "BGD")
            {
                str1 = "INVOICE";
            }

            // Left pad for the title is (40 - 22) / 4 = 4 spaces with integer division. The REFUND
            // line below uses (40 - 12) / 4 = 7.
            space1 = FormatHelper.PaddingStringFormat("{0,-" + ((n - 22) / 4).ToString() + "}{1}", "", str1);
            command.OutPutToPrinter(space1);

            if (isRefund)
            {
                str1 = "REFUND";

                space1 = FormatHelper.PaddingStringFormat("{0,-" + ((n - 12) / 4).ToString() + "}{1}", "", str1);
                command.OutPutToPrinter(space1);
            }

            command.SetBlackFontA();
            command.OutPutToPrinter(lineAA);

            command.SetBlackFontB();
            // 设置订单内容
            head = sourceData.OrderHead;
            // A table value is kept only for table-service bills, using the joined tables when
            // present. For every other bill kind it stays empty, so no table is appended later.
            if (head.BillKind == BillKindEnum.TableService)
            {
                table = string.IsNullOrEmpty(head.TeamTables) ? head.TableNo : head.TeamTables;
            }
            else
            {
                table = "";
            }

            //输出时间
            if (printContext.ProfilePrintOption.PrintTimeOnInvoice)
            {
                // Time is added to the order date only when PrintTimeOnInvoice is set.
                str1 = head.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");
            }
            else
            {
                str1 = head.OrderDate.ToString("dd/MM/yyyy");
            }

            // The date is left-aligned and the invoice number right-aligned in the remaining
            // width. For "dd/MM/yyyy HH:mm:ss" (19 characters), "No: ..." is right-aligned in 21
            // columns.
            if (printContext.ProfilePrintOption.PrintInvoiceNo)
            {
                //输出发票号码
                area = "No: " + head.InvoiceNo;

                int left = n - str1.Length;
                space1 = FormatHelper.PaddingStringFormat("{0}{1," + left.ToString() + "}", str1, area);
            }
            else
            {
                space1 = str1;
            }

            command.OutPutToPrinter(space1);

            // Orders whose MachineID is exactly UBER, EASI or Deliverect get an extra line with
            // the channel and the channel's display order id. The comparison is case-sensitive.
            if (head.MachineID.Equals("UBER")
                || head.MachineID.Equals("EASI")
                || head.MachineID.Equals("Deliverect"))
            {
                area = head.Channel + ": " + head.ChannelOrderDisplayId;

                command.OutPutToPrinter(area);
            }

            // Kids are appended after a comma only when at least one is recorded. For example, 4
            // persons and 2 kids print "People: 4,2", and no persons prints no line.
            if (head.Persons > 0)
            {
                int num = head.Persons;
                str1 = num.ToString() ?? "";

                if (head.Kids >= 1)
                {
                    num = head.Kids;
                    str1 = str1 + "," + num.ToString();
                }

                str1 = "People: " + str1;
            }
            else
            {
                str1 = "";
            }

            // With staff names on, staff is left-aligned and the people count right-aligned on one
            // line. With staff names off, only the people count is shown, and nothing is printed
            // when both are empty.
            if (printContext.ProfilePrintOption.PrintServicePeopleNameOnInvoice)
            {
                area = "Staff: " + head.ServicePerson;

                if (!string.IsNullOrEmpty(str1))
                {
                    int left = n - area.Length;
                    space1 = FormatHelper.PaddingStringFormat("{0}{1," + left.ToString() + "}", area, str1);
                    area = space1;
                }
            }
            else
            {
                area = str1;
            }

            if (!string.IsNullOrEmpty(area))
            {
                // The chosen text is padded on the right to the full 40 columns.
                space1 = FormatHelper.PaddingStringFormat($"{{0,-{n}}}", area);
                command.OutPutToPrinter(space1);
            }

            command.SetBlackFontB();
            area = "";
            // Selects the service-mode label. Table service gets "Table:" only when table numbers
            // are printed. Quick sale shows Eat In or Take Away when that function is on, driven
            // by head.Delivery. Other bills show Delivery, Pickup or TakeAway.
            if (head.BillKind == BillKindEnum.TableService)
            {
                if (printContext.ProfilePrintOption.PrintTableNo)
                {
                    area = "Table:";
                }
            }
            else if (head.BillKind == BillKindEnum.QuickSale)
            {
                if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                {
                    if (head.Delivery)
                    {
                        area = "Eat In";
                    }
                    else
                    {
                        area = "Take Away";
                    }
                }
                else
                {
                    area = "Quick Sale";
                }
            }
            else if (head.Delivery)
            {
                area += "Delivery";
            }
            else if (head.OrderType == OrderTypeEnum.PhoneOrderPickUp)
            {
                area += "Pickup";
            }
            else
            {
                area += "TakeAway";
            }

            // An empty label (table service with PrintTableNo off) prints nothing on this line.
            if (!string.IsNullOrEmpty(area))
            {
                if (printContext.ProfilePrintOption.PrintTableNo && !string.IsNullOrEmpty(table))
                {
                    str1 = table.Replace(" ", "");
                    // Pads label and table number apart to 20 columns. "Table:" (6) plus "12" (2)
                    // gets 12 spaces between them. When the two reach 20 or more characters, they
                    // are joined directly.
                    if (area.Length + str1.Length < 20)
                    {
                        area = area + FormatHelper.PaddingStringFormat("{0,-" + (20 - area.Length - str1.Length).ToString() + "}",
                            "") + str1;
                    }
                    else
                    {
                        area = area + str1;
                    }
                }

                command.OutPutToPrinter(area);
            }

            command.SetBlackFontA();

            //扣率类型
            DiscountKindEnum discountKind = head.DiscountKind;
            //金额折扣
            decimal dollarDiscount = head.DollarDiscount;
            //礼券优惠
            decimal voucher_discount = head.VoucherDiscount + head.VoucherAmount;
            // Order-level charges; each one prints its own subtotal line below when its absolute
            // value is at least 0.01.
            decimal serviceCharge = head.ServiceCharge;	//加收
            decimal otherCharge = head.OtherCharge;	//其它费用
            decimal packageCharge = head.PackageCharge;//包装费
            decimal deliveryCharge = head.DeliveryFee; //派送费
            decimal tips = head.Tips;
            decimal surCharge = head.Surcharge;//额外收费
            decimal specialCharge = head.SpecialCharge;//特殊收费(消税)
            // priceIncludesGst is true when item prices already include tax. Tax is then extracted from prices
            // rather than added on top.
            priceIncludesGst = head.PriceIncludesGST;
            // Redeemed points are a money amount subtracted from the total. They also reduce the
            // tax at the order's current GST rate.
            decimal redeemPoints = head.RedeemPoints;//返现金额

            // MemberID is treated as an email-like member key. Both an empty value and the literal
            // text "null" count as no member for the footer sections.
            string email = head.MemberID;
            string customerName = head.CustomerName;
            string customerAddress = "";
            // Carriage returns in the address become spaces so the address prints as one text
            // block.
            if (head.CustomerAddress != null)
            {
                customerAddress = head.CustomerAddress.Replace('\r', ' ');
            }

            string customerTel = head.CustomerTelephone;

            decimal fee = 0;
            decimal points = 0;
            //幼线
            command.OutPutToPrinter(lineAA);
            // A due date of 01/01/1900 is treated as unset, as is a missing value. Otherwise a
            // label chosen by order type is printed with the due time and a divider.
            if (head.DueTime.HasValue && head.DueTime.Value.ToString("dd/MM/yyyy") != "01/01/1900")
            {
                str1 = "Due Time: ";
                if (head.OrderType == OrderTypeEnum.TakeOut)
                {
                    str1 = "Delivery Time: ";
                }
                else if (head.OrderType == OrderTypeEnum.PhoneOrderPickUp)
                {
                    str1 = "Pick Up Time: ";
                }
                else if (head.OrderType == OrderTypeEnum.Quick)
                {
                    str1 = "Take Away Time: ";
                }
                else if (head.OrderType == OrderTypeEnum.TableServiceDineIn)
                {
                    str1 = "Dine-In Time: ";
                }
                else if (head.OrderType == OrderTypeEnum.Express)
                {
                    str1 = "Quick Sale Time: ";
                }

                command.SetBlackFontB();
                command.OutPutToPrinter(str1);
                str1 = head.DueTime.Value.ToString("dd/MM/yyyy HH:mm");
                command.OutPutToPrinter(str1);
                command.SetBlackFontA();
                command.OutPutToPrinter(lineAA);
            }

            //输出描述
            space1 = FormatHelper.PaddingStringFormat("DESCRIPTION{0,-" + (n - 27).ToString() + "}          AMOUNT", "");
            // Header row exactly 40 wide: "DESCRIPTION" (11), 13 pad spaces from n - 27, 10
            // literal spaces, then "AMOUNT" (6).
            command.OutPutToPrinter(space1);

            //幼线
            command.OutPutToPrinter(lineAA);

            // Running sums over printed items: gross price times quantity, tax, and discount.
            // Items skipped for having no menu item add nothing to any of them.
            decimal itemTotalPrice = 0;
            decimal itemGSTTotal = 0;
            decimal itemDiscountTotal = 0;
            // These filters change the shared header's item list itself, not a copy used only for
            // printing.
            if (!printContext.ProfilePrintOption.PrintZeroPriceItemOnInvoice)
            {
                head.OrderItems = head.OrderItems.Where(x => x.Price != decimal.Zero).ToList();
            }

            // Void items are removed only when DoNotPrintVoidItemOnInvoice is set; otherwise they
            // print and count toward the totals like other items.
            if (printContext.ProfilePrintOption.DoNotPrintVoidItemOnInvoice)
            {
                head.OrderItems = head.OrderItems.Where(x => !x.VoidFlag).ToList();
            }

            // Category mode first fills missing category codes from the menu item. It then sorts
            // by category code and then by OrderIndex, so each category's items print as one run
            // under one header.
            if (printContext.ProfilePrintFormat.PrintInvoiceCategory == 1)
            {
                foreach (OrderItem orderItem in head.OrderItems)
                {
                    MenuItem item = sourceData.MenuItems.Where<MenuItem>
                        (x => x.ItemCode == orderItem.ItemCode).FirstOrDefault();
                    if (string.IsNullOrEmpty(orderItem.CategoryCode) && item != null)
                    {
                        orderItem.CategoryCode = item.CategoryCode;
                    }
                }

                //按照menu順序
                head.OrderItems = head.OrderItems.OrderBy(x => x.CategoryCode).ThenBy(x => x.OrderIndex).ToList();
            }
            else
            {
                // Without category grouping, items print in their entry order.
                head.OrderItems = head.OrderItems.OrderBy(x => x.OrderIndex).ToList();
            }

            // Holds the last category name printed, so a header appears only when the name changes
            // between consecutive items.
            string currCategory = "";
            // Set when any manually weighed scalable item is printed; it triggers the "#"
            // footnote.
            bool nonScalable = false;
            //输出明细
            if (null != head.OrderItems && head.OrderItems.Count != 0)
            {
                var orderItems = head.OrderItems;
                // Consolidation merges lines with the same instructions, then the same items. It
                // works on a separate list passed to the print loop, while head.OrderItems keeps
                // the unmerged items.
                if (printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill)
                {
                    orderItems = new OrderItemConsolide().ConsolideSameInstructionItem(head.OrderItems, printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill);
                }

                if (printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill)
                {
                    orderItems = new OrderItemConsolide().ConsolideSameItem(orderItems, printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill);
                }

                foreach (OrderItem orderItem in orderItems)
                {
                    MenuItem menuItem = sourceData.MenuItems.Where<MenuItem>
                        (x => x.ItemCode == orderItem.ItemCode).FirstOrDefault();

                    // Items whose code is not in the loaded menu list are skipped entirely: no
                    // text, no price and no contribution to totals.
                    if (menuItem != null)
                    {
                        var category = sourceData.MenuCategories.Where<MenuCategory>
                           (x => x.Code == orderItem.CategoryCode).FirstOrDefault();

                        // Category headers print in font B. InvoiceDescription 2 prefers the
                        // second name (Category1) when it is not empty. Mode 0 prints the first
                        // name and then the second name too, when they differ.
                        if (printContext.ProfilePrintFormat.PrintInvoiceCategory == 1)
                        {
                            if (category != null && currCategory != category.Category)
                            {
                                currCategory = category.Category;
                                command.SetBlackFontB();
                                if (printContext.ProfilePrintFormat.InvoiceDescription == 2 && category.Category1 != "")
                                {
                                    command.OutPutToPrinter(category.Category1);
                                }
                                else
                                {
                                    command.OutPutToPrinter(currCategory);
                                }

                                if (printContext.ProfilePrintFormat.InvoiceDescription == 0 && currCategory != category.Category1)
                                {
                                    command.OutPutToPrinter(category.Category1);
                                }

                                command.SetBlackFontA();
                            }
                        }

                        // InvoiceDescription 2 prints the second description when present; other
                        // modes start from the first description.
                        if (printContext.ProfilePrintFormat.InvoiceDescription == 2 && !string.IsNullOrEmpty(menuItem.Description2))
                        {
                            itemDesc = menuItem.Description2;
                        }
                        else
                        {
                            itemDesc = menuItem.Description1;
                        }

                        // For multi-price items, PriceSelect 0 to 3 picks the matching
                        // sub-description, which is appended after " / ". Any other value adds
                        // nothing.
                        if (menuItem.Multiple)
                        {
                            str1 = "";
                            switch (orderItem.PriceSelect)
                            {
                                case 0:
                                    str1 = menuItem.SubDescription;
                                    break;
                                case 1:
                                    str1 = menuItem.SubDescription1;
                                    break;
                                case 2:
                                    str1 = menuItem.SubDescription2;
                                    break;
                                case 3:
                                    str1 = menuItem.SubDescription3;
                                    break;
                            }

                            if (!string.IsNullOrEmpty(str1))
                            {
                                itemDesc = itemDesc + " / " + str1;
                            }
                        }

                        // The condition's description text is put in front of the item name.
                        itemDesc = orderItem.Condition.ToDescription() + itemDesc;
                        // Items whose tax rate lies between -1 and 1 percent are marked "*" and
                        // explained as tax-free in the footer. Branches with Iso3 HKG or BGD get
                        // neither the mark nor the footnote.
                        if (Math.Abs(orderItem.TaxRate) <= decimal.One
                            && printContext.ProfileBranch.Iso3 != "HKG" && printContext.ProfileBranch.Iso3 != "BGD")
                        {
                            itemDesc = "*" + itemDesc;
                        }

                        // Scalable items with a hand-entered weight get a "#" mark, explained by a
                        // footnote at the end.
                        if (menuItem.Scalable && orderItem.ManuallyEnterWeight)
                        {
                            itemDesc = "#" + itemDesc;
                            nonScalable = true;
                        }

                        // Long descriptions wrap in 40-character chunks, each padded to 40. A
                        // 95-character text prints as characters 0-39, 40-79 and 80-94.
                        str1 = FormatHelper.Substring(itemDesc, 0, n);
                        int j = n;

                        str1 = FormatHelper.PaddingStringFormat($"{{0,-{n}}}", str1);
                        command.OutPutToPrinter(str1);

                        while (itemDesc.Length > j)
                        {
                            str1 = FormatHelper.Substring(itemDesc, j, n);
                            j += n;
                            str1 = FormatHelper.PaddingStringFormat($"{{0,-{n}}}", str1);
                            command.OutPutToPrinter(str1);
                        }

                        // In InvoiceDescription mode 0, a second description that differs from the
                        // first prints on its own wrapped lines under the first.
                        if (printContext.ProfilePrintFormat.InvoiceDescription == 0
                            && !string.IsNullOrEmpty(menuItem.Description2) && menuItem.Description1 != menuItem.Description2)
                        {
                            j = 0;
                            itemDesc = menuItem.Description2;
                            if (!string.IsNullOrEmpty(itemDesc))
                            {
                                while (itemDesc.Length > j)
                                {
                                    str1 = FormatHelper.Substring(itemDesc, j, n);
                                    j += n;
                                    str1 = FormatHelper.PaddingStringFormat($"{{0,-{n}}}", str1);
                                    command.OutPutToPrinter(str1);
                                }
                            }
                        }

                        //输出制作说明
                        if (printContext.ProfilePrintOption.PrintSpellInstructionOnBill && !string.IsNullOrEmpty(orderItem.SpecialOrder))
                        {
                            // Special instructions print with a ">>" prefix and wrap the same
                            // 40-character way, but only when PrintSpellInstructionOnBill is set.
                            j = 0;
                            itemDesc = ">>" + orderItem.SpecialOrder;
                            if (!string.IsNullOrEmpty(itemDesc))
                            {
                                while (itemDesc.Length > j)
                                {
                                    str1 = FormatHelper.Substring(itemDesc, j, n);
                                    j += n;
                                    str1 = FormatHelper.PaddingStringFormat($"{{0,-{n}}}", str1);
                                    command.OutPutToPrinter(str1);
                                }
                            }
                        }

                        //item price
                        //数额
                        decimal qty;
                        //税率
                        decimal dk_rate;

                        //单价
                        decimal dec_price;
                        //金额
                        decimal dec_je;

                        qty = orderItem.Qty;
                        dk_rate = orderItem.TaxRate;
                        dec_price = orderItem.Price;

                        // Gift items count as zero price before any totals, so they add nothing to
                        // subtotal, discount or tax, yet still print a quantity line.
                        if (orderItem.GiftFlag)
                        {
                            dec_price = 0;
                        }

                        // The subtotal uses the undiscounted price; the discount is accumulated
                        // separately and subtracted when the total is computed.
                        itemTotalPrice += (dec_price * qty);

                        // Per-item percentage discounts apply only for Percent and ItemDiscount
                        // orders. Other discount kinds are handled after the loop as one
                        // order-level amount.
                        if (discountKind == DiscountKindEnum.Percent || discountKind == DiscountKindEnum.ItemDiscount)
                        {
                            //当导入的订单明细项目没有扣率也没有折扣的时候，不用再除以100（会导致没有扣减的item折扣显示错误）
                            if (orderItem.Discount >= (decimal)0.01)
                            {
                                // Discount is a percentage. At 10 percent on a price of 20,
                                // price_d is 18 and the discount adds 2 per unit, times the
                                // quantity.
                                discountRate = orderItem.Discount / 100;
                                decimal price_d = dec_price * (decimal.One - discountRate);

                                itemDiscountTotal += (dec_price - price_d) * qty;

                                // Tax is taken on the discounted price. When prices include tax,
                                // the tax share is gross × (1 - 1 / (1 + rate / 100)), so 11.00 at
                                // 10 percent holds 1.00.
                                if (priceIncludesGst)
                                {
                                    itemGSTTotal += (price_d * qty) * (decimal.One - decimal.One / (decimal.One + dk_rate / 100));
                                }
                                else
                                {
                                    // When prices exclude tax, the tax is added on top: qty ×
                                    // price × rate / 100, so 2 × 5.00 at 10 percent gives 1.00.
                                    itemGSTTotal += qty * price_d * (dk_rate / 100);
                                }
                            }
                            else
                            {
                                if (priceIncludesGst)
                                {
                                    itemGSTTotal += (dec_price * qty) * (decimal.One - decimal.One / (decimal.One + dk_rate / 100));
                                }
                                else
                                {
                                    itemGSTTotal += qty * dec_price * (dk_rate / 100);
                                }
                            }
                        }
                        else
                        {
                            // Same two tax formulas on the full price when the order's discount
                            // kind has no per-item discounts.
                            if (priceIncludesGst)
                            {
                                itemGSTTotal += (dec_price * qty) * (decimal.One - decimal.One / (decimal.One + dk_rate / 100));
                            }
                            else
                            {
                                itemGSTTotal += qty * dec_price * (dk_rate / 100);
                            }
                        }

                        // A price line prints for a nonzero quantity with a nonzero price, or for
                        // a gift whose price was zeroed above. A zero quantity prints no amount
                        // line.
                        if (Math.Abs(qty) > decimal.Zero && Math.Abs(dec_price) > decimal.Zero ||
                            Math.Abs(qty) > decimal.Zero && Math.Abs(dec_price) == decimal.Zero && orderItem.GiftFlag)
                        {
                            // Plain items print "qty X price = amount", right-aligned to 40
                            // columns, for example "2 X 5.00 = 10.00". Currency text comes from
                            // FormatHelper.
                            if (!menuItem.Scalable)
                            {
                                dec_je = (dec_price * qty);
                                str1 = qty.ToString("0.###") + " X " + FormatHelper.FormatCurrency(dec_price) + " = " + FormatHelper.FormatCurrency(dec_je);
                                space1 = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", str1);
                                command.OutPutToPrinter(space1);
                            }
                            else if (!orderItem.ManuallyEnterWeight && menuItem.TareWeight >= decimal.One)
                            {
                                // Scale-weighed items with a preset tare of at least one gram
                                // print the tare note (gram value truncated) and a NET weight line
                                // in the configured unit.
                                str1 = FormatHelper.PaddingStringFormat("Preset Tare {0} Grams Removed", Math.Truncate(menuItem.TareWeight));
                                command.OutPutToPrinter(str1);
                                dec_je = (dec_price * qty);
                                str1 = FormatHelper.PaddingStringFormat("{0}{1} NET", qty.ToString("0.###"), weightUnit) + " X " + FormatHelper.FormatCurrency(dec_price)
                                    + "/" + weightUnit + " = " + FormatHelper.FormatCurrency(dec_je);
                                space1 = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", str1);
                                command.OutPutToPrinter(space1);
                            }
                            else
                            {
                                // Other scalable items, including hand-entered weights, print the
                                // weight with the unit and the per-unit price without the NET
                                // mark.
                                dec_je = (dec_price * qty);
                                str1 = FormatHelper.PaddingStringFormat("{0}{1}", qty.ToString("0.###"), weightUnit) + " X " + FormatHelper.FormatCurrency(dec_price)
                                    + "/" + weightUnit + " = " + FormatHelper.FormatCurrency(dec_je);
                                space1 = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", str1);
                                command.OutPutToPrinter(space1);
                            }
                        }

                        // The per-item discount line is shown for ItemDiscount, Percent and
                        // NoSVCIncludeTax orders when the item's discount is at least 0.01
                        // percent. The amount is negative; 10 percent of 2 × 20.00 prints "=
                        // -4.00".
                        if (printContext.ProfilePrintOption.PrintDiscountRateOnBill)
                        {
                            if (discountKind == DiscountKindEnum.ItemDiscount || discountKind == DiscountKindEnum.Percent ||
                                discountKind == DiscountKindEnum.NoSVCIncludeTax)
                            {
                                if (orderItem.Discount >= (decimal)0.01)
                                {
                                    if (!string.IsNullOrEmpty(discountText))
                                    {
                                        area = discountText + " (" + orderItem.Discount.ToString("0.##") + "%) = " + FormatHelper.FormatCurrency((decimal.Zero - dec_price * qty * orderItem.Discount / 100));
                                    }
                                    else
                                    {
                                        area = "Discount" + " (" + orderItem.Discount.ToString("0.##") + "%) = " + FormatHelper.FormatCurrency((decimal.Zero - dec_price * qty * orderItem.Discount / 100));
                                    }

                                    space1 = "{0,-" + n.ToString() + "}";
                                    space1 = FormatHelper.PaddingStringFormat(space1, area);
                                    command.OutPutToPrinter(space1);
                                }
                            }
                        }
                    }
                }

                //幼线
                command.OutPutToPrinter(lineAA);
            }

            #region caculate totals

            //$折扣 
            if (discountKind == DiscountKindEnum.DollarDiscount || discountKind == DiscountKindEnum.VoucherDiscount ||
                discountKind == DiscountKindEnum.NoSVCIncludeTax)
            {
                // For dollar, voucher and NoSVCIncludeTax discounts, the order-level dollar and
                // voucher amounts replace the per-item discount sum. Their tax share is removed at
                // the order's current GST rate, inclusive or exclusive as for items.
                itemDiscountTotal = dollarDiscount + voucher_discount;
                //折扣方式：折扣之后再开单（如折扣之后Svc与税不变）
                if (priceIncludesGst)
                {
                    //从GST中剪去折扣的金额
                    itemGSTTotal -= itemDiscountTotal * (decimal.One - decimal.One / (decimal.One + sourceData.OrderHead.CurrentGSTRate / 100));
                }
                else
                {
                    //从GST中剪去折扣的金额
                    itemGSTTotal -= itemDiscountTotal * (sourceData.OrderHead.CurrentGSTRate / 100);
                }
            }

            // The discount is rounded to currency here, before it is printed and subtracted from
            // the total.
            itemDiscountTotal = FormatHelper.RoundToCurrency(itemDiscountTotal);

            //返現金額
            if (priceIncludesGst)
            {
                // Redeemed points lower the tax by the same inclusive or exclusive formula, using
                // the order's current GST rate.
                itemGSTTotal -= redeemPoints * (decimal.One - decimal.One / (decimal.One + sourceData.OrderHead.CurrentGSTRate / 100));
            }
            else
            {
                itemGSTTotal -= redeemPoints * sourceData.OrderHead.CurrentGSTRate / 100;
            }

            //其他费用，加上GST
            if (priceIncludesGst)
            {
                // Service, other, package and delivery charges add tax at the current GST rate.
                // Tips, surcharge and special charge add no tax here.
                itemGSTTotal += (serviceCharge + otherCharge + packageCharge + deliveryCharge) * (decimal.One - decimal.One / (decimal.One + sourceData.OrderHead.CurrentGSTRate / 100));
            }
            else
            {
                itemGSTTotal += (serviceCharge + otherCharge + packageCharge + deliveryCharge) * sourceData.OrderHead.CurrentGSTRate / 100;
            }
            //防止itemGSTTotal为负数
            if (itemTotalPrice >= 0 && itemGSTTotal <= 0)
            {
                // When items are not negative overall, a computed tax at or below zero prints as
                // zero. Refund-style orders with a negative subtotal keep a negative tax.
                itemGSTTotal = decimal.Zero;
            }

            // Tax is rounded to currency before the total is built, so the exclusive total adds
            // the rounded figure.
            itemGSTTotal = FormatHelper.RoundToCurrency(itemGSTTotal);

            //小计
            sub_total_text = "";
            // The subtotal block prints only if service, other charge, discount, redeemed points,
            // tips, surcharge or special charge reaches a cent. The package and delivery lines sit
            // inside this block.
            if (Math.Abs(serviceCharge) >= (decimal)0.01 || Math.Abs(otherCharge) >= (decimal)0.01 ||
                Math.Abs(itemDiscountTotal) >= (decimal)0.01 || Math.Abs(redeemPoints) >= (decimal)0.01 ||
                Math.Abs(tips) >= (decimal)0.01 || Math.Abs(surCharge) > (decimal)0.01 || Math.Abs(specialCharge) > (decimal)0.01)
            {
                //输出小计
                str1 = "Sub Total:";
                area = FormatHelper.FormatCurrency(itemTotalPrice);
                int left = n - str1.Length;
                space1 = "{0}{1," + left.ToString() + "}";
                space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                command.OutPutToPrinter(space1);

                //輸出折扣
                if (Math.Abs(itemDiscountTotal) >= (decimal)0.01)
                {
                    // Percent orders show the rate held in discountRate. It is the rate of the
                    // last printed item that had a discount, as set in the item loop.
                    if (discountKind == DiscountKindEnum.Percent)
                    {
                        sub_total_text = "Discount(" + (discountRate * 100).ToString("0.##") + "%):";
                    }
                    else if (discountKind == DiscountKindEnum.VoucherDiscount)
                    {
                        sub_total_text = "Voucher Discount:";
                    }
                    else
                    {
                        sub_total_text = "Discount:";
                    }

                    // Each adjustment is a label left-aligned with the amount right-aligned in the
                    // rest of the 40 columns. Refund copies put "-" before the amount.
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(itemDiscountTotal));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //輸出返現
                if (Math.Abs(redeemPoints) >= (decimal)0.01)
                {
                    sub_total_text = "Redeem Points:";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(redeemPoints));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //輸出加價
                if (Math.Abs(serviceCharge) >= (decimal)0.01)
                {
                    // The service charge label combines the branch's surcharge name with the
                    // order's own service-charge rate.
                    sub_total_text = printContext.ProfileBranch.SurchargeName + "(" + sourceData.OrderHead.ServiceChargeRate.ToString("0.##") + "%):";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(serviceCharge));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //輸出其它加價
                if (Math.Abs(otherCharge) >= (decimal)0.01)
                {
                    // The other-charge label takes both its name and its rate from the branch
                    // profile, not from the order.
                    sub_total_text = printContext.ProfileBranch.OtherChargeName + "(" + printContext.ProfileBranch.OtherChargeRate.ToString("0.##") + "%):";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(otherCharge));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //输出包装费
                if (Math.Abs(packageCharge) >= (decimal)0.01)
                {
                    sub_total_text = "Package Charge:";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(packageCharge));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //输出派送费
                if (Math.Abs(deliveryCharge) >= (decimal)0.01)
                {
                    sub_total_text = "Delivery Charge:";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(deliveryCharge));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //输出tips
                if (Math.Abs(tips) >= (decimal)0.01)
                {
                    sub_total_text = "Tips:";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(tips));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //输出额外收费
                if (Math.Abs(surCharge) >= (decimal)0.01)
                {
                    sub_total_text = "Surcharge:";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(surCharge));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }

                //输出特殊收费(消税)
                if (Math.Abs(specialCharge) >= (decimal)0.01)
                {
                    // The special charge label is the configured name as is; no colon is added.
                    sub_total_text = printContext.SysPaymentOption.SpecialChargeName;
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(specialCharge));
                    left = n - sub_total_text.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, sub_total_text, area);
                    command.OutPutToPrinter(space1);
                }
            }

            // When prices include tax, the total adds no tax. Example with tax excluded: items
            // 100, discount 10, service 5 and tax 9.50 give 104.50.
            if (priceIncludesGst)
            {
                fee = itemTotalPrice - itemDiscountTotal - redeemPoints + serviceCharge + otherCharge + packageCharge + deliveryCharge + surCharge + specialCharge + tips;
            }
            else
            {
                fee = itemTotalPrice - itemDiscountTotal - redeemPoints + serviceCharge + otherCharge + packageCharge + deliveryCharge + surCharge + specialCharge + tips + itemGSTTotal;
            }

            // 如果价格极度接近于 0（即不到一毛钱），fee 被设置为 0.00
            if (Math.Abs(fee) <= (decimal)0.001)
            {
                // Amounts within 0.001 of zero are treated as zero before rounding.
                fee = decimal.Zero;
            }

            //輸出總數
            fee = FormatHelper.RoundToCurrency(fee);

            // For Deliverect, UBER and Panda orders, the printed tax and total come from the order
            // head instead of the computed figures. The Deliverect check is case-sensitive; the
            // other two ignore case.
            if (head.MachineID.Equals("Deliverect"))
            {
                itemGSTTotal = head.GST;
                fee = head.PaidAmount;
            }

            if (string.Equals(head.MachineID, "UBER", StringComparison.CurrentCultureIgnoreCase))
            {
                itemGSTTotal = head.GST;
                fee = head.PaidAmount;
            }

            if (string.Equals(head.MachineID, "Panda", StringComparison.CurrentCultureIgnoreCase))
            {
                itemGSTTotal = head.GST;
                fee = head.PaidAmount;
            }

            // A positive drop-fraction amount is printed and then subtracted from the total, after
            // rounding and after any channel override.
            if (head.DropFraction > decimal.Zero)
            {
                str1 = "Drop the fraction:";
                area = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(head.DropFraction));
                int left = n - str1.Length;
                space1 = "{0}{1," + left.ToString() + "}";
                space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                command.OutPutToPrinter(space1);

                fee = fee - head.DropFraction;
            }

            // The total prints in font C, padded within n / 2 = 20 columns: "Total:" (6) plus the
            // value right-aligned in 14.
            if (priceIncludesGst)
            {
                str1 = "Total:";
                area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(fee));
                int left = (n / 2) - str1.Length;
                space1 = "{0}{1," + left.ToString() + "}";
                space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                command.SetBlackFontC();
                command.OutPutToPrinter(space1);
                command.SetBlackFontA();

                // For tax-inclusive prices, the included tax is shown under the total only when
                // ShowTaxOnSalesSection is set. Only branch Iso3 HKG is excluded on this path.
                if (printContext.ProfilePrintFormat.ShowTaxOnSalesSection && printContext.ProfileBranch.Iso3 != "HKG")
                {
                    str1 = printContext.SysPrintOptions.GetGstName() + " Included In Total:";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(itemGSTTotal));
                    left = n - str1.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                    command.OutPutToPrinter(space1);
                }
            }
            else
            {
                // For tax-exclusive prices, the tax line prints before the total, except for
                // branches with Iso3 HKG or BGD.
                if (printContext.ProfileBranch.Iso3 != "HKG" && printContext.ProfileBranch.Iso3 != "BGD")
                {
                    str1 = printContext.SysPrintOptions.GetGstName() + ":";
                    area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(itemGSTTotal));
                    int left = n - str1.Length;
                    space1 = "{0}{1," + left.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                    command.OutPutToPrinter(space1);
                }

                str1 = "Total:";
                area = minusStr + FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(fee));
                int left1 = (n / 2) - str1.Length;
                space1 = "{0}{1," + left1.ToString() + "}";
                space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                command.SetBlackFontC();
                command.OutPutToPrinter(space1);
                command.SetBlackFontA();
            }
            #endregion

            #region caculate payment and calculte balance
            // Despite its name, this accumulates the net sum of counted receipt amounts, including
            // negative cash change lines. The balance is the total minus this sum.
            decimal change = 0;
            string wechatOrderId = "";
            // With no receipts, the payment section is skipped and the whole total is the balance.
            if (sourceData.RecvAccts != null && sourceData.RecvAccts.Count() != 0)
            {
                foreach (RecvAcct recvAcc in sourceData.RecvAccts)
                {
                    // Receipts are matched to payment methods by PayBy. A receipt without a
                    // matching method is counted as a plain payment.
                    var paymentMethod = sourceData.PaymentMethods.Where(x => x.Payment == recvAcc.PayBy)
                       .FirstOrDefault();

                    if (isRefund)
                    {
                        //退款打印 不要纳入收款统计
                        if (paymentMethod != null && paymentMethod.LinkToDevice == LinkToDeviceEnum.EFTPOS
                            && recvAcc.PaidAmount >= decimal.Zero)
                        {
                            // A refund copy leaves out EFTPOS receipts that are zero or positive,
                            // so only the negative (refunded) EFTPOS lines count.
                            continue;
                        }
                    }
                    else
                    {
                        //正常打印 已被eftpos退款的item 不要纳入收款统计，避免页面计算与eftpos结果不一致
                        if (paymentMethod != null && paymentMethod.LinkToDevice == LinkToDeviceEnum.EFTPOS
                            && recvAcc.PaidAmount < decimal.Zero)
                        {
                            // A normal copy leaves out negative EFTPOS receipts, so amounts
                            // already refunded on the terminal do not reduce the shown payments.
                            continue;
                        }
                    }

                    // Refund copies print no payment lines, no paid amount and no balance; they
                    // only use the receipts to gather the sum.
                    if (!isRefund)
                    {
                        if (printContext.ProfilePrintOption.PrintPaymentDetail)
                        {
                            //找零
                            if (recvAcc.PaidAmount < decimal.Zero && recvAcc.PayBy == "CASH" && itemTotalPrice > decimal.Zero)
                            {
                                // A negative CASH line on a positive bill is labelled "Change:".
                                // Gift cards show their Notes in brackets; other methods show the
                                // PayBy text.
                                str1 = "Change:";
                            }
                            else if (recvAcc.PayBy.ToUpper().Equals("GIFTCARD"))
                            {
                                str1 = string.Format("{0}({1})", "GIFTCARD", recvAcc.Notes);
                            }
                            else
                            {
                                str1 = recvAcc.PayBy + ":";
                            }

                            area = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(recvAcc.PaidAmount));
                            int leftIndent = n - str1.Length;
                            space1 = "{0}{1," + leftIndent.ToString() + "}";
                            space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                            command.OutPutToPrinter(space1);
                        }

                        // The last WeChat-linked receipt in the loop supplies the id printed in
                        // the footer. It uses PaymentActivityBuzId when present, otherwise Notes.
                        if (paymentMethod != null && paymentMethod.LinkToDevice == LinkToDeviceEnum.WECHATPAY
                            && !(recvAcc.Notes != null && recvAcc.PayBy.ToUpper().Equals("GIFTCARD")))
                        {
                            //加入tansactionId
                            wechatOrderId = string.IsNullOrEmpty(recvAcc.PaymentActivityBuzId) ? recvAcc.Notes : recvAcc.PaymentActivityBuzId;
                        }
                    }

                    // Every receipt that passed the filters is summed, whether or not its own line
                    // was printed.
                    change += recvAcc.PaidAmount;
                }

                // Without per-payment detail, a single "Paid Amount" line shows the summed
                // receipts instead.
                if (!isRefund)
                {
                    if (!printContext.ProfilePrintOption.PrintPaymentDetail)
                    {
                        str1 = "Paid Amount:";
                        area = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(change));
                        int left = n - str1.Length;
                        space1 = "{0}{1," + left.ToString() + "}";
                        space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                        command.OutPutToPrinter(space1);
                    }

                    // Balance is the total minus counted payments. For example, a total of 104.50
                    // and payments of 100.00 leave 4.50. Deliverect orders always show 0.
                    balanceamount = fee - change;
                    if (head.MachineID.Equals("Deliverect"))
                    {
                        balanceamount = 0;
                    }

                    str1 = "Balance:";
                    area = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(balanceamount));
                    // Balance prints in font B within n / 2 = 20 columns, like the total.
                    int left1 = (n / 2) - str1.Length;
                    space1 = "{0}{1," + left1.ToString() + "}";
                    space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                    command.SetBlackFontB();
                    command.OutPutToPrinter(space1);
                    command.SetBlackFontA();
                }
            }
            else
            {
                balanceamount = fee;
            }
            #endregion

            command.OutPutToPrinter(lineAA);

            #region Checkout object
            // Credit orders print checkout time and staff. A missing completion time prints as
            // DateTime.MinValue, that is 01/01/0001 00:00:00.
            if (head.Credit)
            {
                str1 = "Checkout Time: " + (head.CheckoutCompleteTime ?? DateTime.MinValue).ToString("dd/MM/yyyy HH:mm:ss");
                space1 = FormatHelper.PaddingStringFormat("{0}", str1);
                command.OutPutToPrinter(space1);
                str1 = "Checkout Staff: " + head.OpName;
                space1 = FormatHelper.PaddingStringFormat("{0}", str1);
                command.OutPutToPrinter(space1);
                command.OutPutToPrinter(lineAA);
            }
            #endregion

            #region Print Foot Msg
            // Set when any footnote or payment note prints, so a single divider closes that
            // section.
            bool isnoted = false;
            // On a normal copy with at least a cent still owed, the credit-card surcharge and
            // gratuity sections may print. In that case the WeChat id and the member or gift-card
            // details in the else branches are not printed.
            if (!isRefund && balanceamount >= (decimal)0.01)//暂时小费不支付
            {
                if (printContext.ProfilePrintFormat.PrintCreditCardPaymentOption &&
                    Math.Abs(printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate) >= (decimal)0.01)
                {
                    if (balanceamount > 0)
                    {
                        str1 = "If you pay by credit card";
                        space1 = "{0,-" + n.ToString() + "}";
                        space1 = FormatHelper.PaddingStringFormat(space1, str1);
                        command.OutPutToPrinter(space1);
                        str1 = "Surcharge(" + printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate.ToString("0.##") + "%):";
                        // The card surcharge is the balance times the default rate. A balance of
                        // 50.00 at 1.5 percent adds 0.75, so the line shows a card total of 50.75
                        // rounded to currency.
                        decimal cardSurcharge = balanceamount * printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate / 100;
                        area = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(cardSurcharge));
                        int left = n - str1.Length;
                        space1 = "{0}{1," + left.ToString() + "}";
                        space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                        command.OutPutToPrinter(space1);
                        balanceamount = FormatHelper.RoundToCurrency(balanceamount + cardSurcharge);

                        str1 = "Total:";
                        area = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(balanceamount));
                        int left1 = (n / 2) - str1.Length;
                        space1 = "{0}{1," + left1.ToString() + "}";
                        space1 = FormatHelper.PaddingStringFormat(space1, str1, area);
                        command.SetBlackFontB();
                        command.OutPutToPrinter(space1);

                        command.SetBlackFontA();
                    }
                }

                // The balance checked here may already include the card surcharge from above. The
                // blank tip, total and signature lines are right-aligned to 40.
                if (printContext.ProfilePrintOption.PrintGratuityFillInSpaceOnBill && balanceamount >= (decimal)0.01)
                {
                    command.OutPutToPrinter("");
                    str1 = "Tips: ___________________";
                    space1 = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", str1);
                    command.OutPutToPrinter(space1);
                    command.OutPutToPrinter("");
                    str1 = "Total " + FormatHelper.LocalSystemCurrency() + ": ___________________";
                    space1 = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", str1);
                    command.OutPutToPrinter(space1);
                    command.OutPutToPrinter("");
                    str1 = "Signature: ___________________";
                    space1 = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", str1);
                    command.OutPutToPrinter(space1);
                    command.OutPutToPrinter("");
                }

                // A closing divider is added when either the surcharge option or the gratuity
                // option is configured, even if its own condition suppressed the lines.
                if (printContext.ProfilePrintFormat.PrintCreditCardPaymentOption &&
                            Math.Abs(printContext.ProfilePrintFormat.DefaultCreditCardSurchargeRate) >= (decimal)0.01
                            || printContext.ProfilePrintOption.PrintGratuityFillInSpaceOnBill)
                {
                    command.OutPutToPrinter(lineAA);
                }
            }
            else if (!string.IsNullOrEmpty(wechatOrderId))
            {
                // The WeChat order id prints only when no balance section was shown. The line is
                // padded to 40 but can be longer.
                command.OutPutToPrinter(" ");
                str1 = "* Wechat Pay Order ID: " + wechatOrderId;
                space1 = FormatHelper.PaddingStringFormat("{0,-40}", str1);
                command.OutPutToPrinter(space1);
                isnoted = true;
            }
            else if (sourceData.RecvAccts.Any(x => x.PayBy.ToUpper().Equals("GIFTCARD")) || (!string.IsNullOrEmpty(email) && email != "null"))
            {
                // For members, the remaining points (truncated) and the deposit balance from the
                // order head are printed.
                if (!string.IsNullOrEmpty(email) && email != "null")
                {
                    str1 = "Remaining points: " + Math.Truncate(sourceData.OrderHead.PointsBalance);
                    command.OutPutToPrinter(str1);
                    str1 = "Deposit Balance: " + FormatHelper.FormatCurrency(sourceData.OrderHead.DepositBalance);
                    command.OutPutToPrinter(str1);
                }

                // Each gift card receipt prints its remaining balance, GiftCardBalance minus
                // PaidAmount, when the result differs from zero by more than a cent.
                foreach (var recvAcc in sourceData.RecvAccts.Where(x => x.PayBy.ToUpper().Equals("GIFTCARD")))
                {
                    var dif = recvAcc.GiftCardBalance - recvAcc.PaidAmount;
                    if (!string.IsNullOrEmpty(recvAcc.Notes) && Math.Abs(dif) > (decimal)0.01)
                    {
                        // Only the last four characters of Notes are shown, after asterisks.
                        // Substring needs Notes to have at least four characters.
                        var str2 = " ****" + recvAcc.Notes.Substring(recvAcc.Notes.Length - 4, 4);
                        str1 = FormatHelper.PaddingStringFormat("**GIFT CARD" + str2 + " BALANCE: {0}", FormatHelper.FormatCurrency(dif));
                        str1 = FormatHelper.PaddingStringFormat("{0,-40}", str1);
                        command.OutPutToPrinter(str1);
                        // The expiry date prints when one is set; only then does the gift card
                        // section mark the divider as needed.
                        if (recvAcc.GiftCardExpireDate != null)
                        {
                            str1 = "**GIFT CARD Expire Date: " + recvAcc.GiftCardExpireDate.Value.ToString("dd/MM/yyyy");
                            str1 = FormatHelper.PaddingStringFormat("{0,-40}", str1);
                            command.OutPutToPrinter(str1);
                            isnoted = true;
                        }
                    }
                }
            }

            // Outside HKG and BGD branches, the footnote explaining "*" always prints, so the
            // divider after the notes always appears there.
            if (printContext.ProfileBranch.Iso3 != "HKG" && printContext.ProfileBranch.Iso3 != "BGD")
            {
                command.OutPutToPrinter("* Indicates " + printContext.SysPrintOptions.GetGstName() + " free item.");
                isnoted = true;
            }

            // Explains the "#" mark added to hand-weighed scalable items in the item loop.
            if (nonScalable)
            {
                command.OutPutToPrinter("# Weight quantity is manually entered.");
                isnoted = true;
            }

            if (isnoted)
            {
                command.OutPutToPrinter(lineAA);
            }

            // Tracks whether any customer or online detail printed, so that one closing divider
            // follows.
            bool isprinted = false;
            if (printContext.ProfilePrintOption.PrintOnlineNoOnInvoiceBill)
            {
                // The online order id is looked up by order number only when
                // PrintOnlineNoOnInvoiceBill is set. Nothing prints when no online record exists.
                var onlineOrder = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(head.OrderNo);
                if (onlineOrder != null)
                {
                    str1 = "Online No: " + onlineOrder.OnlineOrderId;
                    command.OutPutToPrinter(str1);
                    isprinted = true;
                }
            }

            if (!string.IsNullOrEmpty(customerName))
            {
                str1 = customerName;
                command.OutPutToPrinter(str1);
                isprinted = true;
            }

            area = string.Empty;
            // The member line also uses the literal "null" check. Points, when above zero after
            // truncation, would be right-aligned on the same line.
            if (!string.IsNullOrEmpty(email) && email != "null")
            {
                area = "Member ID: " + email;
            }

            if (Math.Truncate(points) > decimal.Zero)
            {
                str1 = "Points: " + Math.Truncate(points);
                int left1 = n - str1.Length;
                space1 = "{0}{1," + left1.ToString() + "}";
                area = FormatHelper.PaddingStringFormat(space1, area, str1);
                isprinted = true;
            }

            if (!string.IsNullOrEmpty(area))
            {
                command.OutPutToPrinter(area);
                isprinted = true;
            }

            // When a telephone number exists, the customer name is printed again in font B. The
            // telephone and address themselves print only with PrintCustomerDetailOnInvoice.
            if (!string.IsNullOrEmpty(customerTel))
            {
                command.SetBlackFontB();
                command.OutPutToPrinter(customerName);
                command.SetBlackFontA();
                isprinted = true;
            }

            if (printContext.ProfilePrintOption.PrintCustomerDetailOnInvoice)
            {
                if (!string.IsNullOrEmpty(customerTel))
                {
                    str1 = "Telephone: " + customerTel;
                    command.OutPutToPrinter(str1);
                    isprinted = true;
                }

                if (!string.IsNullOrEmpty(customerAddress))
                {
                    command.OutPutToPrinter(customerAddress);
                    isprinted = true;
                }
            }

            if (isprinted)
            {
                command.SetBlackFontA();
                command.OutPutToPrinter(lineAA);
            }

            // This is the bottom placement of the order number, used when the top placement flag
            // is off. It applies the same 4-character and last-two-digits rules as the top block,
            // in font B.
            if (printContext.ProfilePrintOption.PrintOrderNoOnTaxInvoice && !printContext.ProfilePrintOption.PrintOrderNumberOnInvoiceTop)
            {
                command.SetBlackFontB();

                str1 = "Order Number: ";
                if (!printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
                {
                    str1 += printContext.PrintJob.BusinessNo.Substring(6, 4);
                }
                else
                {
                    // Same digit rule as the top block: characters 7 to 9 modulo 100, with 0 shown
                    // as 100, left-padded to three digits.
                    int num1 = Convert.ToInt32(printContext.PrintJob.BusinessNo.Substring(7, 3));
                    num1 = num1 % 100;
                    if (num1 == 0)
                    {
                        num1 = 100;
                    }

                    str1 += num1.ToString().PadLeft(3, '0');
                }

                command.OutPutToPrinter(str1);

                command.SetBlackFontA();

                command.OutPutToPrinter(lineAA);
            }

            // Only the first configured print condition is used. Its invoice text is laid out by
            // StringUtils.MiddleString with width n and a newline separator.
            var printCondition = PrintConditionService.ListAll().FirstOrDefault();
            if (printCondition != null)
            {
                string invoiceCondition = printCondition.InvoiceCondition;
                if (!string.IsNullOrWhiteSpace(invoiceCondition))
                {
                    str1 = StringUtils.MiddleString(invoiceCondition, n, ["\n"]);
                    command.OutPutToPrinter(str1);
                }
            }

            #endregion

            // Each copy ends with the configured feed lines and a partial cut, so copies appended
            // one after another stay separable.
            command.AddFeed(command.FeedLines);
            command.AddFeedPaperCutPartial();

            return command;
        }
        #endregion

        /// <summary>
        /// 打印分单付款发票
        /// </summary>
        private EscCommand PrintOutPro2(PrintContext printContext,
                    PrinterDeviceItem defaultPrinter,
                    InvoicePrintSourceData sourceData,
                    SplitPayCommand command)
        {
            //计价单位
            string weightUnit = printContext.SysPrintOptions.WeightUnit;
            // PrintOutPro2 builds a split-payment invoice in a new EscCommand rather than
            // appending to one. Only order items with a matching entry in the SplitPayCommand
            // print, and their quantity is the entry's PaidQty. The total is the money that
            // command actually took. This step defaults the weight unit to "kg", as PrintOutPro
            // does.
            if (string.IsNullOrEmpty(weightUnit))
            {
                weightUnit = "kg";
            }

            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, defaultPrinter.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            // Same 40-column layout, but the divider is made of dashes, and no logo or leading
            // feed is printed before the bill head.
            int n = 40;
            string lineAA = "";
            for (int idx = 1; idx <= 40; idx++)
            {
                lineAA += "-";
            }

            escCommand.SetBlackFontA();
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);

            escCommand.OutPutToPrinter(lineAA);
            escCommand.SetBlackFontB();
            //发票类型
            string outStr = "TAX INVOICE";
            // The title is always "TAX INVOICE" here, with the same 4-space pad; there is no Iso3
            // or refund variation.
            string printRes = FormatHelper.PaddingStringFormat("{0,-" + ((n - 22) / 4).ToString() + "}{1}", "", outStr);
            escCommand.OutPutToPrinter(printRes);
            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(lineAA);

            // 设置订单内容
            var head = sourceData.OrderHead;
            // The table is taken for every bill kind here: joined tables when present, else the
            // table number. Quick-sale pager output relies on this.
            string table = string.IsNullOrEmpty(head.TeamTables) ? head.TableNo : head.TeamTables;

            // Date, optional time and invoice number follow the same rules as in PrintOutPro.
            if (printContext.ProfilePrintOption.PrintTimeOnInvoice)
            {
                outStr = head.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");
            }
            else
            {
                outStr = head.OrderDate.ToString("dd/MM/yyyy");
            }

            if (printContext.ProfilePrintOption.PrintInvoiceNo)
            {
                string billNo = "No: " + head.InvoiceNo;
                int leftWidth = n - outStr.Length;
                printRes = FormatHelper.PaddingStringFormat("{0}{1," + leftWidth.ToString() + "}", outStr, billNo);
            }
            else
            {
                printRes = outStr;
            }

            escCommand.OutPutToPrinter(printRes);

            //输出人数
            if (head.Persons > 0)
            {
                // People and staff each print on their own line here, without column alignment.
                int num = head.Persons;
                string peopleNum = num.ToString() ?? "";
                if (head.Kids >= 1)
                {
                    num = head.Kids;
                    peopleNum = peopleNum + "," + num.ToString();
                }

                printRes = "People: " + peopleNum;
                escCommand.OutPutToPrinter(printRes);
            }

            if (printContext.ProfilePrintOption.PrintServicePeopleNameOnInvoice)
            {
                printRes = "Staff: " + head.ServicePerson;
                escCommand.OutPutToPrinter(printRes);
            }

            //輸出Bill類型
            outStr = "";
            if (head.BillKind == BillKindEnum.TableService)
            {
                if (printContext.ProfilePrintOption.PrintTableNo)
                {
                    outStr = "Table: " + table;
                }
            }
            else if (head.BillKind == BillKindEnum.QuickSale)
            {
                // Quick-sale bills show "Pager#" with the table value when the pager function is
                // on and the table is neither "QuickSale" nor "Take away". Otherwise the
                // eat-in/take-away or quick-sale label applies.
                if (printContext.ProfileGeneral.EnablePagerFunction && !string.IsNullOrEmpty(table) &&
                    table != "QuickSale" &&
                    table != "Take away")
                {
                    outStr = "Pager#: " + table;
                }
                else if (printContext.ProfileGeneral.EnableEatInTakeAwayFunction)
                {
                    if (head.Delivery)
                    {
                        outStr = "Eat In";
                    }
                    else
                    {
                        outStr = "Take Away";
                    }
                }
                else
                {
                    outStr = "Quick Sale";
                }
            }
            else if (head.Delivery)
            {
                outStr += "Delivery";
            }
            else if (head.OrderType == OrderTypeEnum.PhoneOrderPickUp)
            {
                outStr += "Pickup";
            }
            else
            {
                outStr += "TakeAway";
            }

            if (!string.IsNullOrEmpty(outStr))
            {
                escCommand.OutPutToPrinter(outStr);
            }

            escCommand.SetBlackFontA();

            escCommand.OutPutToPrinter(lineAA);

            // The same kind of running sums as in PrintOutPro, but over paid quantities only. The
            // discount sum is gathered here but no discount line prints in this layout.
            decimal itemTotalPrice = 0;
            decimal itemGSTTotal = 0;
            decimal itemDiscountTotal = 0;

            escCommand.SetBlackFontA();
            // Holds the order's PriceIncludesGST flag; it selects the inclusive or exclusive tax
            // formulas below.
            var PriceIncludesSVC = head.PriceIncludesGST;

            itemTotalPrice = decimal.Zero;
            itemGSTTotal = decimal.Zero;
            //输出明细
            if (head.OrderItems != null && head.OrderItems.Count != 0)
            {
                // Consolidation is applied as in PrintOutPro. Merged lines are then matched to
                // payment entries by IDNo.
                IList<OrderItem> orderItems = head.OrderItems;
                if (printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill)
                {
                    orderItems = new OrderItemConsolide().ConsolideSameInstructionItem(head.OrderItems, printContext.ProfilePrintOption.PrintConsolidatedInstructionsOnInvoiceBill);
                }

                if (printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill)
                {
                    orderItems = new OrderItemConsolide().ConsolideSameItem(orderItems, printContext.ProfilePrintOption.PrintConsolidatedItemsOnInvoiceBill);
                }

                foreach (OrderItem orderItem in orderItems)
                {
                    // Items with no payment entry of the same IDNo are skipped, so the invoice
                    // lists only what this split paid for.
                    PayOrderItem payOrderItem = command.Items.Where(x => x.IDNo == orderItem.IDNo).FirstOrDefault();
                    if (payOrderItem == null)
                    {
                        continue;
                    }

                    MenuItem menuItem = sourceData.MenuItems.Where<MenuItem>
                        (x => x.ItemCode == orderItem.ItemCode).FirstOrDefault();

                    if (menuItem != null)
                    {
                        // Descriptions follow OrderListDescription here, not InvoiceDescription,
                        // with the same mode 2 and mode 0 meanings.
                        if (printContext.ProfilePrintFormat.OrderListDescription == 2 && !string.IsNullOrEmpty(menuItem.Description2))
                        {
                            outStr = menuItem.Description2;
                        }
                        else
                        {
                            outStr = menuItem.Description1;
                        }

                        if (menuItem.Multiple)
                        {
                            string str1 = "";
                            switch (orderItem.PriceSelect)
                            {
                                case 0:
                                    str1 = menuItem.SubDescription;
                                    break;
                                case 1:
                                    str1 = menuItem.SubDescription1;
                                    break;
                                case 2:
                                    str1 = menuItem.SubDescription2;
                                    break;
                                case 3:
                                    str1 = menuItem.SubDescription3;
                                    break;
                            }

                            if (!string.IsNullOrEmpty(str1))
                            {
                                outStr = outStr + " / " + str1;
                            }
                        }

                        outStr = orderItem.Condition.ToDescription() + outStr;
                        if (menuItem.Scalable && orderItem.ManuallyEnterWeight)
                        {
                            outStr = "#" + outStr;
                        }

                        // Descriptions are cut into 40-character chunks as in PrintOutPro, but
                        // printed without right padding. No "*" tax-free mark is added.
                        printRes = FormatHelper.Substring(outStr, 0, n);
                        int j = n;

                        escCommand.OutPutToPrinter(printRes);

                        if (!string.IsNullOrEmpty(outStr))
                        {
                            while (outStr.Length > j)
                            {
                                printRes = FormatHelper.Substring(outStr, j, n);
                                j += n;
                                escCommand.OutPutToPrinter(printRes);
                            }
                        }

                        if (printContext.ProfilePrintFormat.OrderListDescription == 0
                            && !string.IsNullOrEmpty(menuItem.Description2) && menuItem.Description1 != menuItem.Description2)
                        {
                            j = 0;
                            outStr = menuItem.Description2;
                            if (!string.IsNullOrEmpty(outStr))
                            {
                                while (outStr.Length > j)
                                {
                                    printRes = FormatHelper.Substring(outStr, j, n);
                                    j += n;
                                    escCommand.OutPutToPrinter(printRes);
                                }
                            }
                        }
                        //输出制作说明
                        if (printContext.ProfilePrintOption.PrintSpellInstructionOnBill
                            && !string.IsNullOrEmpty(orderItem.SpecialOrder))
                        {
                            j = 0;
                            outStr = ">>" + orderItem.SpecialOrder;
                            if (!string.IsNullOrEmpty(outStr))
                            {
                                while (outStr.Length > j)
                                {
                                    printRes = FormatHelper.Substring(outStr, j, n);
                                    j += n;
                                    escCommand.OutPutToPrinter(printRes);
                                }
                            }
                        }

                        //item price
                        //数额
                        decimal qty = payOrderItem.PaidQty;
                        //税率
                        decimal dk_rate = orderItem.TaxRate;
                        //单价
                        decimal dec_price = orderItem.Price;
                        //金额
                        decimal dec_je;

                        // The price is not zeroed for gift items here, and the amount line below
                        // needs a nonzero price.
                        dec_je = decimal.Zero;
                        itemTotalPrice += (dec_price * qty);

                        // Per-item discounts reduce the tax for Percent and ItemDiscount orders,
                        // using the same formulas as PrintOutPro applied to the paid quantity.
                        if (head.DiscountKind == DiscountKindEnum.Percent || head.DiscountKind == DiscountKindEnum.ItemDiscount)
                        {
                            if (orderItem.Discount >= (decimal)0.01)//当导入的订单明细项目没有扣率也没有折扣的时候，不用再除以100（会导致没有扣减的item折扣显示错误）
                            {
                                decimal d = orderItem.Discount / 100;
                                decimal price_d = dec_price * (decimal.One - d);

                                itemDiscountTotal += (dec_price - price_d) * qty;

                                if (PriceIncludesSVC)
                                {
                                    itemGSTTotal += (price_d * qty) * (decimal.One - decimal.One / (decimal.One + dk_rate / 100));
                                }
                                else
                                {
                                    itemGSTTotal += qty * price_d * (dk_rate / 100);
                                }
                            }
                            else
                            {
                                if (PriceIncludesSVC)
                                {
                                    itemGSTTotal += (dec_price * qty) * (decimal.One - decimal.One / (decimal.One + dk_rate / 100));
                                }
                                else
                                {
                                    itemGSTTotal += qty * dec_price * (dk_rate / 100);
                                }
                            }
                        }
                        else
                        {
                            if (PriceIncludesSVC)
                            {
                                itemGSTTotal += (dec_price * qty) * (decimal.One - decimal.One / (decimal.One + dk_rate / 100));
                            }
                            else
                            {
                                itemGSTTotal += qty * dec_price * (dk_rate / 100);
                            }
                        }

                        // Amount lines print only for a nonzero paid quantity and a nonzero price,
                        // using the same plain, tare and weighed formats as PrintOutPro.
                        if (Math.Abs(qty) > decimal.Zero && Math.Abs(dec_price) > decimal.Zero)
                        {
                            if (menuItem.Scalable == false)
                            {
                                dec_je = (dec_price * qty);
                                printRes = qty.ToString("0.###") + " X " + FormatHelper.FormatCurrency(dec_price) + " = " + FormatHelper.FormatCurrency(dec_je);
                                outStr = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", printRes);
                                escCommand.OutPutToPrinter(outStr);
                            }
                            else if (orderItem.ManuallyEnterWeight == false && menuItem.TareWeight >= decimal.One)
                            {
                                printRes = FormatHelper.PaddingStringFormat("Preset Tare {0} Grams Removed", Math.Truncate(menuItem.TareWeight));
                                escCommand.OutPutToPrinter(printRes);
                                dec_je = (dec_price * qty);
                                printRes = FormatHelper.PaddingStringFormat("{0}{1} NET", qty.ToString("0.###"), weightUnit) + " X " + FormatHelper.FormatCurrency(dec_price)
                                    + "/" + weightUnit + " = " + FormatHelper.FormatCurrency(dec_je);
                                outStr = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", printRes);
                                escCommand.OutPutToPrinter(outStr);
                            }
                            else
                            {
                                dec_je = (dec_price * qty);
                                printRes = FormatHelper.PaddingStringFormat("{0}{1}", qty.ToString("0.###"), weightUnit) + " X " + FormatHelper.FormatCurrency(dec_price)
                                    + "/" + weightUnit + " = " + FormatHelper.FormatCurrency(dec_je);
                                outStr = FormatHelper.PaddingStringFormat("{0," + n.ToString() + "}", printRes);
                                escCommand.OutPutToPrinter(outStr);
                            }
                        }
                    }
                }

                escCommand.OutPutToPrinter(lineAA);
            }

            decimal itemRecPrice = decimal.Zero;

            decimal weChatDiscount = decimal.Zero;
            if (command.PaymentItems != null)
            {
                // The money received is the sum of the paid amounts minus change and rounding.
                // Payments of 50.00 and 20.00 with 3.50 change and 0.50 rounding give 66.00.
                itemRecPrice = command.PaymentItems.Sum(x => x.PaidAmount) - command.ChangeAmount - command.RoundingAmount;
            }

            //小计
            printRes = "Amount:";
            outStr = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(itemTotalPrice));
            // The amount line is the undiscounted item subtotal, right-aligned within n / 2 = 20
            // columns.
            int left = (n / 2) - printRes.Length;
            printRes = FormatHelper.PaddingStringFormat("{0}{1," + left.ToString() + "}", printRes, outStr);
            escCommand.OutPutToPrinter(printRes);

            // Any received money beyond the item subtotal is shown as "Other Charges". With a
            // 60.00 subtotal and 66.00 received, that is 6.00 before tax is taken off.
            weChatDiscount = itemRecPrice - itemTotalPrice;

            // With tax-exclusive prices, the tax line is printed and taken off the difference. In
            // the example, 6.00 of tax leaves 0 and no Other Charges line.
            if (!PriceIncludesSVC)
            {
                //输出GST
                outStr = printContext.SysPrintOptions.GetGstName() + ":";
                printRes = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(itemGSTTotal));
                left = (n / 2) - outStr.Length;
                printRes = FormatHelper.PaddingStringFormat("{0}{1," + left.ToString() + "}", outStr, printRes);
                escCommand.OutPutToPrinter(printRes);

                weChatDiscount -= itemGSTTotal;
            }

            // Only a positive remainder prints; a shortfall from discounts produces no line.
            if (weChatDiscount > decimal.Zero)
            {
                printRes = "Other Charges:";
                outStr = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(weChatDiscount));
                left = (n / 2) - printRes.Length;
                printRes = FormatHelper.PaddingStringFormat("{0}{1," + left.ToString() + "}", printRes, outStr);
                escCommand.OutPutToPrinter(printRes);
            }

            //输出总数
            printRes = "Total:";
            // The printed total is the money received by this split, not the computed item and tax
            // sum.
            outStr = FormatHelper.PaddingStringFormat("{0}", FormatHelper.FormatCurrency(itemRecPrice));
            left = (n / 2) - printRes.Length;
            printRes = FormatHelper.PaddingStringFormat("{0}{1," + left.ToString() + "}", printRes, outStr);
            escCommand.OutPutToPrinter(printRes);

            escCommand.OutPutToPrinter(lineAA);

            #region Print Foot Msg
            // The same first print condition text closes this invoice, followed only by a partial
            // cut with no extra feed.
            var printCondition = PrintConditionService.ListAll().FirstOrDefault();
            if (printCondition != null)
            {
                string invoiceCondition = printCondition.InvoiceCondition;
                if (!string.IsNullOrWhiteSpace(invoiceCondition))
                {
                    printRes = StringUtils.MiddleString(invoiceCondition, n, ["\n"]);
                    escCommand.OutPutToPrinter(printRes);
                }
            }
            #endregion

            escCommand.AddFeedPaperCutPartial();

            return escCommand;
        }
    }
}
