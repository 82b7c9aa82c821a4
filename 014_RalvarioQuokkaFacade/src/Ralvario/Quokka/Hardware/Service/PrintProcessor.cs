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
                // port 9100.
                var printerType = printer.GetPrinterType();
                if (printerType == PrinterTypeEnum.NET_HPRT || printerType == PrinterTypeEnum.NET_OTHER)
                {
                    return NetworkCmdPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message);
                }
                else if (printerType == PrinterTypeEnum.NET_LABEL_TSPL)
                {
                    // Both TSPL kinds use the same driver and differ only in the text encoding and
                    // font passed: utf-8 with "2", or gbk with "TSS24.BF2".
                    return NetTSPLPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message, "utf-8", "2");
                }
                else if (printerType == PrinterTypeEnum.NET_LABEL_TSPL_XPRINTER)
                {
                    return NetTSPLPrinter.Instance().ExcutePrint(printer.PortSetting, 9100, escCommand, copies, out message, "gbk", "TSS24.BF2");
                }
                // Local, Zebra, Bluetooth and built-in printers have no server driver: their jobs
                // are printed by the POS device that owns them.
                message = "Printer type " + printerType + " is not printed by the server.";
                return PrintProcessResultEnum.FAILED;
            }
            // Reached only when printer is null.
            return PrintProcessResultEnum.FAILED;
        }
    }
}
