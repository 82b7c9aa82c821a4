/*
 * Builds the top of a receipt by appending to an ESC command buffer: an optional logo, a barcode,
 * and a centred header with the company name, tax number, phone and fax, and address lines. The
 * static methods each take the print context and the command by reference and add output in the
 * order they are called, so the caller decides the order of sections on paper. Text is centred by
 * working out a left pad against a 40-column line and placing an empty field of that width in
 * front of the text.
 */
using Newtonsoft.Json;
using System.IO;
using Ralvario.Quokka.Hardware.Printer;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Common;
using System.Net.Http;
using System.Net.Http.Headers;
using Ralvario.Infrastructure.Common.Utilities;
using Newtonsoft.Json.Converters;
using Ralvario.Quokka.Facade.Data;
using Ninject;

namespace Ralvario.Quokka.Facade.Print.Common
{
    public class CommonPrinterUtil
    {
        #region Properties

        /// <summary>
        /// Filled by Ninject property injection when an instance is resolved through the kernel.
        /// </summary>
        [Inject]
        public DataQueryFacade DataQueryFacade { get; set; }

        #endregion

        /// <summary>
        /// Adds info as barcode data. The print context is not read.
        /// </summary>
        public static void PrintBarcode(PrintContext printContext, ref EscCommand escCommand, string info)
        {
            escCommand.AddBarCode(info);
        }

        #region 打印converter
        public static void PrintLogoToPOSPrinter(PrintContext printContext, ref EscCommand escCommand)
        {
            // The logo is printed only when the context, the logo and the device are all present
            // and the device's logo flag is on. If the image file is missing, the logo is skipped
            // without an error.
            if (printContext != null && printContext.ReceiptLogo != null && printContext.PrinterDevice != null && printContext.PrinterDevice.PrintLogoOnPOSPrinter)
            {
                if (!File.Exists(printContext.ReceiptLogo.PicturePath))
                {
                    return;
                }

                escCommand.AddLogo(printContext.ReceiptLogo.PicturePath);

            }

        }

        public static void PrintBillHead(PrintContext printContext, ref EscCommand escCommand)
        {
            int n;
            int totalLength = 40;
            n = printContext.ProfileBranch.CompanyName.Length;

            // A name of 20 characters or fewer is centred in 20 columns using font B. For example,
            // a 10-character name gets (20-10)/2 = 5 leading columns. Font A is restored
            // afterwards for the lines that follow.
            if (n <= 20)
            {
                escCommand.SetBlackFontB();
                n = (20 - n) / 2;
                // This produces a format such as "{0,-5}{1}" with an empty first argument, so the
                // field width becomes the leading spaces before the name.
                string value = "{0,-" + n.ToString() + "}{1}";
                string strRead = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(value, "", printContext.ProfileBranch.CompanyName);
                escCommand.OutPutToPrinter(strRead);
                escCommand.SetBlackFontA();
            }
            else
            {
                escCommand.SetBlackFontA();
                // A longer name is centred in 40 columns. A 30-character name gets a pad of 5, and
                // a name of 40 or more gets no pad.
                if (n < totalLength)
                {
                    n = (totalLength - n) / 2;
                }
                else
                {
                    n = 0;
                }
                string value = "{0,-" + n.ToString() + "}{1}";
                string strRead = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(value, "", printContext.ProfileBranch.CompanyName);
                escCommand.OutPutToPrinter(strRead);
            }

            string strAdd;
            string strTemp;
            // No tax line is printed for HKG. The label defaults to "Tax No." and is replaced for
            // AUS, SGP and NZL.
            if (printContext.ProfileBranch.Iso3 != "HKG")
            {
                strTemp = "Tax No.";
                if (printContext.ProfileBranch.Iso3 == "AUS")
                {
                    strTemp = "ABN";
                }
                if (printContext.ProfileBranch.Iso3 == "SGP")
                {
                    strTemp = "UEN";
                }
                if (printContext.ProfileBranch.Iso3 == "NZL")
                {
                    strTemp = "GST";
                }
                string abn = strTemp + " " + printContext.ProfileBranch.ABN;
                n = abn.Length;
                // For example, "ABN 123456789" has 13 characters, so the pad is (40-13)/2 = 13.
                n = (totalLength - n) / 2;

                string value = "{0,-" + n.ToString() + "}{1}";
                string strRead = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(value, "", abn);
                escCommand.OutPutToPrinter(strRead);
            }

            // Phone and fax share one line, separated by two spaces. If both are empty, n is 0 and
            // nothing is printed.
            strAdd = "";
            if (!string.IsNullOrEmpty(printContext.ProfileBranch.Telephone))
            {
                strAdd = "Tel: " + printContext.ProfileBranch.Telephone;
            }
            if (!string.IsNullOrEmpty(printContext.ProfileBranch.Fax))
            {
                if (strAdd != "")
                {
                    strAdd += "  ";
                }
                strAdd = strAdd + "Fax: " + printContext.ProfileBranch.Fax;
            }
            n = strAdd.Length;
            if (n > 0)
            {
                if (n < totalLength)
                {
                    n = (totalLength - n) / 2;
                }
                else
                {
                    n = 0;
                }
                string value = "{0,-" + n.ToString() + "}{1}";
                string strRead = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(value, "", strAdd);
                escCommand.OutPutToPrinter(strRead);
            }

            strAdd = printContext.ProfileBranch.Address;
            strTemp = "";
            // The address is split at every CR or LF, and each piece is centred on its own line.
            // Empty pieces, such as the gap inside a CRLF pair, are skipped, so no blank lines
            // appear. A null address prints nothing.
            for (int i = 0; strAdd != null && i < strAdd.Length; i++)
            {
                if (strAdd[i] != '\r' && strAdd[i] != '\n')
                {
                    strTemp += strAdd[i];
                }
                else if (!string.IsNullOrEmpty(strTemp))
                {
                    n = strTemp.Length;
                    if (n < totalLength)
                    {
                        n = (totalLength - n) / 2;
                    }
                    else
                    {
                        n = 0;
                    }
                    string value = "{0,-" + n.ToString() + "}{1}";
                    string strRead = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(value, "", strTemp);
                    escCommand.OutPutToPrinter(strRead);
                    strTemp = "";
                }
            }

            // Prints the last address piece, which has no line break after it.
            if (!string.IsNullOrEmpty(strTemp))
            {
                n = strTemp.Length;
                if (n < totalLength)
                {
                    n = (totalLength - n) / 2;
                }
                else
                {
                    n = 0;
                }
                string value = "{0,-" + n.ToString() + "}{1}";
                string strRead = Ralvario.Infrastructure.Common.Utilities.FormatHelper.PaddingStringFormat(value, "", strTemp);
                escCommand.OutPutToPrinter(strRead);
            }
        }
        #endregion
    }
}
