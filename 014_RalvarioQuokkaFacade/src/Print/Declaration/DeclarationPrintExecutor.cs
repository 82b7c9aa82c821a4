/*
 * Turns a stored cash drawer declaration into an ESC/POS slip for a 40-column printer. Print finds
 * the default printer for the job's machine and loads the declaration whose id is the job's
 * BusinessNo. It then creates an EscCommand, and PrintOutPro writes every row into it. An opening
 * declaration prints its open time and a single total. A closing declaration also asks
 * CashDeclarationFacade for the cash received, cash in and cash out in its time window, then
 * prints the signed difference. Validate always succeeds and AfterPrinted does nothing.
 */
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using System;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ninject;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Order;

namespace Ralvario.Quokka.Facade.Print.Declaration
{
    public class DeclarationPrintExecutor : IPrintExecutor
    {

        /// <summary>
        /// Filled by Ninject property injection, so it is only set when the executor is obtained
        /// through the kernel.
        /// </summary>
        [Inject]
        public ICashDeclarationService CashDeclarationService { get; set; }
        /// <summary>
        /// Each read asks the static kernel for a CashDeclarationFacade, which is why the closing
        /// branch reads it once into a local.
        /// </summary>
        private CashDeclarationFacade CashDeclarationFacade { get => StaticUtility.Kernel.Get<CashDeclarationFacade>(); } 
        /// <summary>
        /// Passes every context; any check on the declaration happens in Print instead.
        /// </summary>
        public PrintBuildResult Validate(PrintContext printContext)
        {
            return PrintBuildResult.SuccessResult();
        }

        public void AfterPrinted(PrintJob printJob)
        {
        }

        /// <summary>
        /// Returns a no-print result when the printer or the declaration is missing. Otherwise it
        /// returns a result that holds one item: the printer, the filled command and a count of 1.
        /// </summary>
        public PrintBuildResult Print(PrintContext printContext)
        {
            //获取打印机
            PrinterDeviceItem printer = printContext.GetDefaultPrinter(printContext.PrintJob.MachineID);
            // This check runs before the database lookup, so a machine with no default printer
            // never loads the declaration.
            if (printer == null) { return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Exception_PrintAccountPrinterError)); }

            // BusinessNo must be the declaration's integer id; int.Parse throws on non-numeric
            // text, and nothing here catches it.
            CashDeclaration cashDeclaration = CashDeclarationService.GetById(int.Parse(printContext.PrintJob.BusinessNo));
            // A missing declaration gives a no-print result with the ProductNotExist message.
            if (cashDeclaration == null) { return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Exception_ProductNotExist)); }

            //创建打印单
            EscCommand printEscCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printer.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);
            // PrintOutPro appends rows to printEscCommand, so the command must be created with the
            // device settings before this call.
            if (PrintOutPro(printContext, ref printEscCommand, cashDeclaration))
            {
                // Tagging the result with the job id and kind links the built output back to the
                // queued job.
                return new PrintBuildResult { PrintJobId = printContext.PrintJob.JobId, JobKind = printContext.PrintJob.JobKind }
                .AddItem(printer, printEscCommand, 1);
            }

            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.Exception_ProductNotExist));
        }

        /// <summary>
        /// 打印核心方法
        /// </summary>
        private bool PrintOutPro(PrintContext printContext, ref EscCommand escCommand, CashDeclaration cashDeclaration)
        {
            // These three scratch values are reused for every row: label, text on the right, and
            // field width.
            string _name;
            string _value;
            int _space;

            //打印纸的列数
            int _rowCount = 40;

            //打印画一条线
            string _line = "";
            // Builds a rule of 40 dashes, one per column, used as the separator between sections.
            for (int i = 1; i <= _rowCount; i++)
            {
                _line += "-";
            }
            // Sets font A before the shared bill header so the header and every row after it print
            // in the same font.
            escCommand.SetBlackFontA();
            //打印单头
            Ralvario.Quokka.Facade.Print.Common.CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);
            //打印线条
            escCommand.OutPutToPrinter(_line);

            // Both titles are 24 characters long, so both are centred with the same padding.
            if (cashDeclaration.IsOpening)
            {
                _name = "Cash Opening Declaration";
            }
            else
            {
                _name = "Cash Closing Declaration";
            }
            // Centring puts an empty argument in a field (40 - 24) / 2 = 8 wide, giving 8 spaces
            // before the title. Integer division drops the half space when the difference is odd.
            _value = FormatHelper.PaddingStringFormat("{0," + ((_rowCount - _name.Length) / 2).ToString() + "}{1}", new string[] { "", _name });
            escCommand.OutPutToPrinter(_value);
            //打印线条
            escCommand.OutPutToPrinter(_line);

            if (cashDeclaration.IsOpening)
            {
                _name = "Open time: ";
                _value = cashDeclaration.StartDateTime.ToString("dd/MM/yyyy HH:mm:ss");
                // A label plus a right-aligned value fill the row. "Open time: " is 11 characters,
                // so the 19-character timestamp is right-aligned in a 29-wide field and ends at
                // column 40.
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);
               
            }
            else
            {
                // A closing declaration prints both ends of its period; "Start time: " is 12
                // characters, leaving a 28-wide field.
                _name = "Start time: ";
                _value = cashDeclaration.StartDateTime.ToString("dd/MM/yyyy HH:mm:ss");
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);

                // "End time: " is 10 characters, leaving a 30-wide field.
                _name = "End time: ";
                _value = cashDeclaration.EndDateTime.ToString("dd/MM/yyyy HH:mm:ss");
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);
            }
            // The staff name is right-aligned in a 28-wide field; a longer name makes the row
            // wider than 40 columns.
            _name = "Staff Name: ";
            _value = cashDeclaration.StaffName;
            _space = _rowCount - _name.Length;
            _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
            escCommand.OutPutToPrinter(_value);

            // The machine id printed here is also the key used later to find the matching opening
            // declaration.
            _name = "Machine ID: ";
            _value = cashDeclaration.MachineID;
            _space = _rowCount - _name.Length;
            _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
            escCommand.OutPutToPrinter(_value);

            //打印线条
            escCommand.OutPutToPrinter(_line);

            // The count of notes and coins prints only when no manual total was entered; a nonzero
            // manual total replaces the whole breakdown.
            if (cashDeclaration.ManualInputTotal == 0)
            {
                // For an HKG branch the table gains 1000 and 500 rows, and the 20c row below is
                // left out.
                if (printContext.ProfileBranch.Iso3 == "HKG")
                {
                    _name = FormatHelper.LocalSystemCurrency() + "1000:";//店铺货币符号
                    _value = cashDeclaration.OneThousandDollar.ToString();
                    // Denomination rows have three columns: the label and count share the left 20
                    // columns, and the amount is right-aligned in the last 20. If the currency
                    // symbol is one character, "$1000:" is 6 long and the count gets a 14-wide
                    // field.
                    _space = _rowCount / 2 - _name.Length;
                    _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                        _name,
                        _value,
                        FormatHelper.FormatCurrency(cashDeclaration.OneThousandDollar * 1000)
                        });
                    escCommand.OutPutToPrinter(_value);

                    _name = FormatHelper.LocalSystemCurrency() + "500:";//店铺货币符号
                    _value = cashDeclaration.FiveHundredDollar.ToString();
                    _space = _rowCount / 2 - _name.Length;
                    _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                        _name,
                        _value,
                        FormatHelper.FormatCurrency(cashDeclaration.FiveHundredDollar * 500)
                        });
                    escCommand.OutPutToPrinter(_value);
                }

                // The 100 down to 1 rows follow the same three-column pattern with their own face
                // values.
                _name = FormatHelper.LocalSystemCurrency() + "100:";//店铺货币符号
                _value = cashDeclaration.HundredDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.HundredDollar * 100)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "50:";//店铺货币符号
                _value = cashDeclaration.FiftyDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.FiftyDollar * 50)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "20:";//店铺货币符号
                _value = cashDeclaration.TwentyDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.TwentyDollar * 20)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "10:";//店铺货币符号
                _value = cashDeclaration.TenDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.TenDollar * 10)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "5:";//店铺货币符号
                _value = cashDeclaration.FiveDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.FiveDollar * 5)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "2:";//店铺货币符号
                _value = cashDeclaration.TwoDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.TwoDollar * 2)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "1:";//店铺货币符号
                _value = cashDeclaration.OneDollar.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.OneDollar)
                    });
                escCommand.OutPutToPrinter(_value);

                // Coin rows multiply by decimal fractions, so 7 fifty-cent coins give 3.5 with no
                // floating-point rounding.
                _name = FormatHelper.LocalSystemCurrency() + "50c:";//店铺货币符号
                _value = cashDeclaration.FiftyCent.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.FiftyCent * 0.5M)
                    });
                escCommand.OutPutToPrinter(_value);
                // The 20c row prints for every branch except HKG, matching the set of coins each
                // one counts.
                if (printContext.ProfileBranch.Iso3 != "HKG")
                {
                    _name = FormatHelper.LocalSystemCurrency() + "20c:";//店铺货币符号
                    _value = cashDeclaration.TwentyCent.ToString();
                    _space = _rowCount / 2 - _name.Length;
                    _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                        _name,
                        _value,
                        FormatHelper.FormatCurrency(cashDeclaration.TwentyCent * 0.2M)
                        });
                    escCommand.OutPutToPrinter(_value);
                }
                // The 10c and 5c rows print for every branch; 9 five-cent coins give 0.45.
                _name = FormatHelper.LocalSystemCurrency() + "10c:";//店铺货币符号
                _value = cashDeclaration.TenCent.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.TenCent * 0.1M)
                    });
                escCommand.OutPutToPrinter(_value);

                _name = FormatHelper.LocalSystemCurrency() + "5c:";//店铺货币符号
                _value = cashDeclaration.FiveCent.ToString();
                _space = _rowCount / 2 - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                    _name,
                    _value,
                    FormatHelper.FormatCurrency(cashDeclaration.FiveCent * 0.05M)
                    });
                escCommand.OutPutToPrinter(_value);

                //打印线条
                escCommand.OutPutToPrinter(_line);
            }
            // An opening slip only states the float; a closing slip reconciles the drawer against
            // the period's cash movements.
            if (cashDeclaration.IsOpening)
            {
                // With no manual total, the opening total is the stored TotalAmount, printed as a
                // two-column row.
                if (cashDeclaration.ManualInputTotal == 0)
                {
                    _name = "Total:";
                    _value = FormatHelper.FormatCurrency(cashDeclaration.TotalAmount);
                    _space = _rowCount - _name.Length;
                    _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                    escCommand.OutPutToPrinter(_value);
                }
                else
                {
                    _name = "Manual Input Total:";
                    // "Manual Input Total:" is 19 characters, so the empty middle field is 1 wide
                    // and the 20-wide amount field ends the row at column 40.
                    _space = _rowCount / 2 - _name.Length;
                    _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}{2,20}", new string[] {
                        _name,
                        "",
                        FormatHelper.FormatCurrency(cashDeclaration.ManualInputTotal)
                        });
                    escCommand.OutPutToPrinter(_value);
                }
            }
            else
            {
                // Reading the property once keeps to a single kernel lookup for this slip.
                CashDeclarationFacade cashDeclarationFacade = CashDeclarationFacade;
                // The lookup uses this declaration's machine and its start and end times. The
                // returned increment supplies the received, in and out figures used below.
                CashDeclarationIncrementValue incrementValue = cashDeclarationFacade.GetLastOpenningDeclaration(cashDeclaration.MachineID, cashDeclaration.StartDateTime, cashDeclaration.EndDateTime).WillIncrementValue;
                // A nonzero manual total takes the place of the counted total, both on the Total
                // row and in the difference.
                decimal total = cashDeclaration.TotalAmount;
                if (cashDeclaration.ManualInputTotal != 0)
                {
                    total = cashDeclaration.ManualInputTotal;
                }
                _name = "Total:";
                _value = FormatHelper.FormatCurrency(total);
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);

                _name = "Opening:";
                // The opening amount comes from this closing declaration itself, not from the
                // looked-up opening record.
                _value = FormatHelper.FormatCurrency(cashDeclaration.Opening);
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);

                // The received, in and out rows show the three figures that feed the difference
                // formula.
                _name = "Cash Received:";
                _value = FormatHelper.FormatCurrency(incrementValue.CashReceived);
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);

                _name = "Cash In:";
                _value = FormatHelper.FormatCurrency(incrementValue.CashIn);
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);

                _name = "Cash Out:";
                _value = FormatHelper.FormatCurrency(incrementValue.CashOut);
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);
         

                _name = "Diff.:";
                // The sign is kept, so the slip shows whether the drawer is over or short. With
                // total 1250, opening 200, received 900, in 50 and out 0, the result is 100, a
                // surplus. With total 1050 the result is -100, a shortfall.
                _value = FormatHelper.FormatCurrency((
                    total - cashDeclaration.Opening - incrementValue.CashReceived - incrementValue.CashIn + incrementValue.CashOut
                    ));
                // The difference uses the same two-column layout as the other summary rows.
                _space = _rowCount - _name.Length;
                _value = FormatHelper.PaddingStringFormat("{0}{1," + _space.ToString() + "}", new string[] { _name, _value });
                escCommand.OutPutToPrinter(_value);

                //打印线条
                escCommand.OutPutToPrinter(_line);
                // The footnote states the same formula used for Diff. above. The embedded line
                // break splits it so each part fits the 40-column width.
                escCommand.OutPutToPrinter("*Difference=Total-(Opening+Cash Received+\r\nCash In-Cash Out)");
            }


            //打印线条
            escCommand.OutPutToPrinter(_line);


          
            // The print timestamp is the local time the slip was built, which is separate from the
            // declaration's own times.
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));
            //打印空行
            escCommand.OutPutToPrinter(" ");
            //剪纸
            escCommand.AddFeedPaperCutPartial();
            // Every path through the layout reaches this return, so Print's success branch is the
            // one that runs once the declaration is found.
            return true;
        }
    }
}
