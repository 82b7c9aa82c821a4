/*
 * Prints a takings report from a TakingRecord deserialized out of the job's BusinessAttach JSON,
 * so no service lookup is needed. After a bill head and staff and machine rows, it prints a
 * four-column summary per payment type with totals, a breakdown by payment means, sales figures
 * and GST. It ends with the print time and a partial cut. Most rows put a label on the left and
 * right-align the value so it ends at column 40. PrintOutPro always returns true, so Print fails
 * only when there is no default printer or the record deserializes to null.
 */
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Print.Common;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Print.Taking
{
    public class TakingDetailPrintExecutor : IPrintExecutor
    {

        public void AfterPrinted(PrintJob printJob)
        {

        }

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
            // The record travels inside the job itself; a null result from deserialization ends
            // the job as failed.
            TakingRecord takingRecord = printContext.PrintJob.BusinessAttach.DeserializeJsonToObject<TakingRecord>();
            if (takingRecord == null)
            {
                return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintJobProcessFailed));
            }

            EscCommand escCommand = new EscCommand(printContext.PrinterDevice.SupportChinese, printer.Thermal, printContext.PrinterDevice.FeedLinesBeforePringJob, printContext.PrinterDevice.FeedLinesBeforeCut);

            if (PrintOutPro(printContext, ref escCommand, takingRecord))
            {
                return new PrintBuildResult
                {
                    PrintJobId = printContext.PrintJob.JobId,
                    JobKind = printContext.PrintJob.JobKind

                }.AddItem(printer, escCommand);
            }

            return PrintBuildResult.NoPrintResult(QuokkaMessage.GetMessage(QuokkaMessageType.PrintJobProcessFailed));
        }


        private bool PrintOutPro(PrintContext printContext, ref EscCommand escCommand, TakingRecord takingRecord)
        {

            string strLineText, strTemp, strDoubleLineText;
            int nPerLine = 40;

            strDoubleLineText = "";
            // Builds the 40-dash rule reused between sections.
            for (int i = 1; i <= nPerLine; i++)
                strDoubleLineText += "-";

            escCommand.SetBlackFontA();
            //打印公司信息
            CommonPrinterUtil.PrintBillHead(printContext, ref escCommand);

            escCommand.OutPutToPrinter(strDoubleLineText);
            strLineText = "Taking by Site";
            // Expands to "{0,13}{1}" for this 14-character title: (40 - 14) / 2 = 13 spaces come
            // from right-aligning an empty string, then the title follows.
            strTemp = $"{{0,{(nPerLine - strLineText.Length) / 2}}}{{1}}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, "", strLineText);
            escCommand.OutPutToPrinter(strLineText);

            escCommand.OutPutToPrinter(strDoubleLineText);

            #region
            strLineText = "Staff Name: ";
            string FasName = takingRecord.CreateBy;
            // "Staff Name: " is 12 characters, so the value is right-aligned in 28 and ends at
            // column 40; longer values run past it.
            int nSpace = nPerLine - strLineText.Length; //可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strLineText, FasName);
            escCommand.OutPutToPrinter(strLineText);


            strLineText = "Machine ID: ";
            string FasName1 = takingRecord.MachineID;
            int nSpace1 = nPerLine - strLineText.Length; //可调整的间距
            strTemp = "{0}{1," + nSpace1.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strLineText, FasName1);
            escCommand.OutPutToPrinter(strLineText);
            escCommand.OutPutToPrinter(strDoubleLineText);



            #endregion

            #region
            escCommand.SetBlackFontB();
            strLineText = "Summary";
            escCommand.OutPutToPrinter(strLineText);


            escCommand.SetBlackFontA();
            //打印表头
            string strHeader1 = "Payment Type";
            string strHeader2 = " Counted ";
            string strHeader3 = "   Recorded";
            string strHeader4 = "     Diff";

            strLineText = $"{strHeader1}{strHeader2}{strHeader3}{strHeader4}";
            escCommand.OutPutToPrinter(strLineText);


            // These sums cover every detail, including those the breakdown section later skips.
            decimal Countsum = 0, Recordsum = 0, Diffsum = 0;

            foreach (TakingDetail item in takingRecord.Details)
            {

                // Expands to "{0,-12}{1,9}{2,11}{3,9}": the payment name is left-aligned and the
                // three amounts are right-aligned under their headers.
                strTemp = $"{{0,-{strHeader1.Length}}}{{1,{strHeader2.Length}}}{{2,{strHeader3.Length}}}{{3,{strHeader4.Length}}}";
                strLineText = FormatHelper.PaddingStringFormat(strTemp, item.PayBy,
                  FormatHelper.FormatCurrency(item.CountedAmount),
                  FormatHelper.FormatCurrency(item.RecordedAmount),
                  FormatHelper.FormatCurrency(item.DifferenceAmount)
                  );
                escCommand.OutPutToPrinter(strLineText);

                Countsum = Countsum + item.CountedAmount;
                Recordsum = Recordsum + item.RecordedAmount;
                Diffsum = Diffsum + item.DifferenceAmount;
            }
            // The Total row uses the same column layout as the detail rows.
            strTemp = $"{{0,-{strHeader1.Length}}}{{1,{strHeader2.Length}}}{{2,{strHeader3.Length}}}{{3,{strHeader4.Length}}}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, "Total",
                FormatHelper.FormatCurrency(Countsum),
                FormatHelper.FormatCurrency(Recordsum),
                FormatHelper.FormatCurrency(Diffsum)
                );
            escCommand.OutPutToPrinter(strLineText);

            escCommand.OutPutToPrinter(strDoubleLineText);

            #endregion
            #region
            escCommand.SetBlackFontA();

            strLineText = "Breakdown by payment means";
            escCommand.OutPutToPrinter(strLineText);



            escCommand.SetBlackFontA();

            decimal FullRecordedAmount = 0;
            foreach (TakingDetail item in takingRecord.Details)
            {
                // Payment types with neither payments nor refunds are left out of the breakdown
                // and its total.
                if (item.PaymentCount == 0 && item.RefundCount == 0) continue;
                // Writes back into the detail object: a recorded 90 with a refund of 10 gives 100,
                // which is shown on the Payments line.
                item.FullRecordedAmount = item.RecordedAmount + item.RefundAmount;

                // The breakdown total adds RecordedAmount, not the FullRecordedAmount shown per
                // line.
                FullRecordedAmount = FullRecordedAmount + item.RecordedAmount;
                escCommand.OutPutToPrinter("");
                strLineText = item.PayBy;
                escCommand.OutPutToPrinter(strLineText);


                // "3 Payments " is 11 characters, so the amount is right-aligned in the remaining
                // 29.
                if (item.PaymentCount > 0)
                {
                    strHeader3 = item.PaymentCount + " Payments ";
                    strHeader4 = FormatHelper.FormatCurrency(item.FullRecordedAmount);
                    nSpace = nPerLine - strHeader3.Length;//可调整的间距
                    strTemp = "{0}{1," + nSpace.ToString() + "}";
                    strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
                    escCommand.OutPutToPrinter(strLineText);
                }
                // Refunds get their own line with their count and amount, only when at least one
                // exists.
                if (item.RefundCount > 0)
                {
                    strHeader3 = item.RefundCount + " Returns ";
                    strHeader4 = FormatHelper.FormatCurrency(item.RefundAmount);
                    nSpace = nPerLine - strHeader3.Length;//可调整的间距
                    strTemp = "{0}{1," + nSpace.ToString() + "}";
                    strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
                    escCommand.OutPutToPrinter(strLineText);
                }

            }

            escCommand.SetBlackFontA();
            strHeader3 = "Total";
            strHeader4 = FormatHelper.FormatCurrency(FullRecordedAmount);
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);


            escCommand.OutPutToPrinter(strDoubleLineText);

            #endregion
            #region
            escCommand.SetBlackFontB();

            strLineText = "Sales Summary";
            escCommand.OutPutToPrinter(strLineText);



            escCommand.SetBlackFontA();
            // The sales rows follow the same label-plus-right-aligned-value pattern, with values
            // taken directly from the record.
            strHeader3 = "Number of Sales";
            strHeader4 = takingRecord.NumberOfSales.ToString();
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);



            strHeader3 = "RefundNumber";
            strHeader4 = takingRecord.RefundNumber.ToString();
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);


            strHeader3 = "RefundAmount";
            strHeader4 = FormatHelper.FormatCurrency(takingRecord.RefundAmount);
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);

            strHeader3 = "Discount";
            strHeader4 = FormatHelper.FormatCurrency(takingRecord.DiscountAmount);
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);

            strHeader3 = "Sales Amount";
            strHeader4 = FormatHelper.FormatCurrency(takingRecord.SalesAmount);
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);

            strHeader3 = "Sales Average";
            strHeader4 = FormatHelper.FormatCurrency(takingRecord.SalesAverage);
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);



            escCommand.OutPutToPrinter(strDoubleLineText);
            #endregion
            #region
            escCommand.SetBlackFontB();
            strLineText = "Tax Summary";
            escCommand.OutPutToPrinter(strLineText);


            escCommand.SetBlackFontA();
            // GST is printed as one currency value from the record.
            strHeader3 = "G.S.T ";
            strHeader4 = FormatHelper.FormatCurrency(takingRecord.Gst);
            nSpace = nPerLine - strHeader3.Length;//可调整的间距
            strTemp = "{0}{1," + nSpace.ToString() + "}";
            strLineText = FormatHelper.PaddingStringFormat(strTemp, strHeader3, strHeader4);
            escCommand.OutPutToPrinter(strLineText);


            escCommand.OutPutToPrinter(strDoubleLineText);

            #endregion

            // The stamp is the local time of printing, not a time from the record.
            escCommand.OutPutToPrinter("Print: " + DateUtils.LocalTime.ToString("dd/MM/yyyy HH:mm:ss"));
            escCommand.OutPutToPrinter(" ");

            escCommand.AddFeedPaperCutPartial();
            return true;
        }


    }
}
