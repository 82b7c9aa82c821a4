/*
 * Builds a pickup slip for an order. The slip shows the merchant name, order time and an order
 * reference, plus an optional amount, channel details, customer name and telephone. Print picks
 * the machine's default printer, creates the command buffer and hands it to PrintOutPro.
 * PrintOutPro returns false only when the order cannot be found, and Print turns that into a
 * failed-job result. Centring widths follow the active font: 20 columns after font B or C is
 * selected and 40 after font A. So the order of the SetBlackFont calls matters to the layout.
 */
using System;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.Pickup
{
    public class PickupPrintExecutor : IPrintExecutor
    {

        /// <summary>
        /// Injected by Ninject; it must be set before Print, because PrintOutPro reads the order
        /// through it.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }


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
            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printer.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);

            // The buffer is passed by reference and filled in place, so on success the same object
            // goes into the result.
            if (PrintOutPro(printContext, ref escCommand))
            {
                return new PrintBuildResult
                {
                    PrintJobId = printContext.PrintJob.JobId,
                    JobKind = printContext.PrintJob.JobKind

                }.AddItem(printer, escCommand);
            }

            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintJobProcessFailed));
        }

        public void AfterPrinted(PrintJob printJob)
        {

        }


        private bool PrintOutPro(PrintContext printContext, ref EscCommand escCommand)
        {
            string strLine = "", telephone = "";
            string merchant_full_name, customer_name;
            DateTime create_date_time;
            int len;
            int nSpace;
            decimal salestotalamount;
            // Width in characters of a font A line; most centring below divides the spare space by
            // two using integer division.
            int nPerLine = 40;
            OrderHead takingTicket = this.OrderService.GetOrderByOrderNo(printContext.PrintJob.BusinessNo);
            if (takingTicket == null)
            {
                return false;
            }

            // Whitespace-only phone numbers leave telephone empty, which later suppresses the
            // "Tel:" line.
            if (!string.IsNullOrWhiteSpace(takingTicket.CustomerTelephone))
            {
                telephone = takingTicket.CustomerTelephone;
            }

            // The merchant name comes from the branch profile, not the order; its Length is read
            // below, so it must not be null.
            merchant_full_name = printContext.ProfileBranch.CompanyName;
            create_date_time = takingTicket.OrderDate;
            customer_name = takingTicket.CustomerName;
            salestotalamount = takingTicket.SaleTotalAmount;

            escCommand.SetBlackFontA();

            //== == == == == == == == == == == == == == == == == == == == == == == ==
            escCommand.OutPutToPrinter("========================================");
            escCommand.OutPutToPrinter(" ");

            //店名居中打印，不超过20个英文，且"{0,-" + nSpace.ToString() + "}{1}"不能超过40列
            len = merchant_full_name.Length;
            // Short names print in font B on a 20-column basis: a 12-character name gets (20 - 12)
            // / 2 = 4 leading spaces.
            if (len <= 20)
            {
                escCommand.SetBlackFontB();
                nSpace = (20 - len) / 2;
                var format = "{0,-" + nSpace.ToString() + "}{1}";
                strLine = FormatHelper.PaddingStringFormat(format, "", merchant_full_name);
                escCommand.OutPutToPrinter(strLine);
            }
            else
            {
                escCommand.SetBlackFontA();
                // Longer names fall back to font A: a 30-character name gets (40 - 30) / 2 = 5
                // spaces, and 40 or more characters get none.
                if (len < nPerLine)
                {
                    nSpace = (nPerLine - len) / 2;
                }
                else
                {
                    nSpace = 0;
                }
                var format = "{0,-" + nSpace.ToString() + "}{1}";
                strLine = FormatHelper.PaddingStringFormat(format, "", merchant_full_name);
                escCommand.OutPutToPrinter(strLine);
            }

            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(" ");

            //打印日期时间居中打印
            strLine = create_date_time.ToString("dd/MM/yyyy HH:mm tt");
            var format_1 = "{0,-" + ((nPerLine - strLine.Length) / 2).ToString() + "}{1}";
            strLine = FormatHelper.PaddingStringFormat(format_1, "", strLine);
            escCommand.OutPutToPrinter(strLine);
            escCommand.OutPutToPrinter(" ");

            //打印订单号 判断是取简短的订单号还是取完整的订单号
            if (!printContext.ProfilePrintOption.OnlyPrintLastTwoDigitalOrderNo)
            {
                // With the short-number option off, POS orders show a table reference and other
                // sources show a shortened order number.
                if (takingTicket.SourceKind == SourceKindEnum.Pos)
                {
                    // The condition only checks that the chosen value is not null, and that
                    // chosen value (TeamTables when non-empty, else TableNo) is printed.
                    if ((string.IsNullOrEmpty(takingTicket.TeamTables) ? takingTicket.TableNo : takingTicket.TeamTables) != null)
                    {
                        strLine = string.IsNullOrEmpty(takingTicket.TeamTables) ? takingTicket.TableNo : takingTicket.TeamTables;
                    }
                    else
                    {
                        strLine = "";
                    }
                }
                else
                {
                    // "# " is followed by the characters at indexes 6 to 9 of the order number, so
                    // the number must have at least 10 characters.
                    strLine = "# " + takingTicket.OrderNo.Substring(6, 4);
                }
            }
            else
            {
                //取整个票据编码的后三位为票据顺序编码，取票据顺序编码的后两位
                int nMod = Convert.ToInt32(takingTicket.OrderNo.Substring(7, 3));
                // The three characters at indexes 7 to 9 must be digits or Convert.ToInt32 throws.
                // For "123", 123 % 100 = 23, which prints as "# 023". A remainder of 0 (e.g. 200)
                // becomes 100 and prints "# 100" rather than "# 000".
                nMod = nMod % 100;
                if (nMod == 0)
                {
                    nMod = 100;
                }
                strLine = "# " + nMod.ToString().PadLeft(3, '0');
            }


            //打印金额
            if (printContext.ProfilePrintOption.PrintAmountOnPickupSlip)
            {
                // The amount is appended to the same line, so it shares the large-font centring
                // below.
                strLine = strLine + " / " + FormatHelper.FormatCurrency(salestotalamount);
            }
            // Centred on 20 columns because font C follows: "# 023" (5 characters) gets (20 - 5) /
            // 2 = 7 spaces.
            var format_2 = "{0,-" + ((20 - strLine.Length) / 2).ToString() + "}{1}";
            strLine = FormatHelper.PaddingStringFormat(format_2, "", strLine);
            escCommand.SetBlackFontC();
            escCommand.OutPutToPrinter(strLine);


            //增加订单来源信息显示
            if (takingTicket.MachineID.Equals("UBER") || takingTicket.MachineID.Equals("EASI") || takingTicket.MachineID.Equals("Deliverect"))
            {
                strLine = takingTicket.Channel + ": " + takingTicket.ChannelOrderDisplayId;
                escCommand.OutPutToPrinter(strLine);
            }

            // The customer name and telephone print in font B.
            escCommand.SetBlackFontB();

            //打印客户名
            if (!string.IsNullOrEmpty(customer_name))
            {
                escCommand.OutPutToPrinter(" ");

                strLine = customer_name;
                // The length is halved before centring on 20 columns: a 10-character name gives
                // (20 - 5) / 2 = 7 spaces.
                var format_3 = "{0,-" + (((20 - (strLine.Length / 2)) / 2)).ToString() + "}{1}";
                strLine = FormatHelper.PaddingStringFormat(format_3, "", strLine);
                escCommand.OutPutToPrinter(strLine);
            }

            //打印客户电话
            if (!string.IsNullOrEmpty(telephone))
            {
                escCommand.OutPutToPrinter(" ");

                strLine = "Tel: " + telephone;
                var format_3 = "{0,-" + (((20 - (strLine.Length / 2)) / 2)).ToString() + "}{1}";
                strLine = FormatHelper.PaddingStringFormat(format_3, "", strLine);
                escCommand.OutPutToPrinter(strLine);
            }

            // Font A is restored so the closing 40-character rule fills the line before the
            // partial cut.
            escCommand.SetBlackFontA();
            escCommand.OutPutToPrinter(" ");
            escCommand.OutPutToPrinter("========================================");
            escCommand.OutPutToPrinter(" ");

            escCommand.AddFeedPaperCutPartial();

            // Reaching here always reports success; the only false return is the missing order
            // above.
            return true;
        }
    }
}
