using System;
using System.Runtime.InteropServices;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Hardware.Commands;

namespace Ralvario.Quokka.Hardware.Service
{
    /// <summary>
    /// 打印类，规定返回状态码
    /// 0:打印成功，1:执行命令为空
    /// </summary>
    public class PrintProcessor
    {
        /// <summary>
        /// 打印方法
        /// </summary>
        /// <param name="printer"> 打印设备 </param>
        /// <param name="escCommand"> 打印命令 </param>
        /// <param name="copies"> 份数 </param>
        /// <param name="message"> 返回打印机状态 </param>
        public static PrintProcessResultEnum Print(PrinterDeviceItem printer, EscCommand escCommand, out string message, int copies = 1)
        {
            message = "";
            // Checked before the printer, so an empty command returns EMPTY_CMD even when printer
            // is null.
            if (escCommand == null || escCommand.GetCommands() == null || escCommand.GetCommands().Count == 0)
            {
                return PrintProcessResultEnum.EMPTY_CMD;
            }
            if (printer != null)
            {
                // Picks the driver from the printer type. Network kinds send to PortSetting on
                // port 9100; local and document kinds use PrinterName.
                var printerType = printer.GetPrinterType();
                if (printerType == PrinterTypeEnum.NET_PORT)
                {
                    return NetworkCmdPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message);
                }
                else if (printerType == PrinterTypeEnum.LOCAL)
                {
                    return LocalCmdPrinter.Instance().ExcutePrint(printer.PrinterName, escCommand, copies, true, out message);
                }
                else if (printerType == PrinterTypeEnum.DOCUMENT)
                {
                    return DocumentPrinter.Instance().ExcutePrint(printer.PrinterName, escCommand, copies, out message);
                }
                else if (printerType == PrinterTypeEnum.NETZEBRA)
                {
                    return NetZebraPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message);
                }
                else if (printerType == PrinterTypeEnum.NETTSPL)
                {
                    // Both TSPL kinds use the same driver and differ only in the text encoding and
                    // font passed: utf-8 with "2", or gbk with "TSS24.BF2".
                    return NetTSPLPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message, "utf-8", "2");
                }
                else if (printerType == PrinterTypeEnum.NETTSPLGBK)
                {
                    return NetTSPLPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message, "gbk", "TSS24.BF2");
                }
                else if (printerType == PrinterTypeEnum.WEBPRINT)
                {
                    // Web printers are never printed from here; this always returns FAILED.
                    return PrintProcessResultEnum.FAILED;
                }
                else
                {
                    // Every other type, NET included, goes to the Hprt drivers, which get the
                    // model type and port setting.
                    string portSetting = printer.PortSetting;
                    if (printerType == PrinterTypeEnum.NET)
                    {
                        // For NET printers the port setting gets a "Net," prefix; any other type
                        // passes PortSetting unchanged.
                        portSetting = "Net," + printer.PortSetting;//网络
                    }
                    // The 32-bit driver is used on an x86 or 32-bit Arm OS, or whenever the
                    // process itself is 32-bit, even on a 64-bit OS.
                    if (RuntimeInformation.OSArchitecture == Architecture.X86 || RuntimeInformation.OSArchitecture == Architecture.Arm || !Environment.Is64BitProcess)
                    {
                        return HprtPrinter32.Instance().ExcutePrint(printer.ModelType, portSetting, escCommand, copies, out message);
                    }
                    else
                    {
                        return HprtPrinter.Instance().ExcutePrint(printer.ModelType, portSetting, escCommand, copies, out message);
                    }
                }
            }
            // Reached only when printer is null.
            return PrintProcessResultEnum.FAILED;
        }
    }
}
