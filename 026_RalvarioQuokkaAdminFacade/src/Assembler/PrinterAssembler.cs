/*
 * Supplies two combo-box lists kept in static fields: printer choices and serial device speeds.
 * Each list is filled on its first request, and every later call returns the same instance. The
 * printer list opens with an entry labelled "N/A" whose value and index are both 0.
 */
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Admin.Facade.Assembler
{
    public class PrinterAssembler
    {
        private static List<ComboBoxData> comboPrinterList;
        private static List<ComboBoxData> comboSpeedList;

        /// <summary>
        /// printer selection combo list
        /// </summary>
        public static List<ComboBoxData> ComboPrinterList()
        {
            if (comboPrinterList == null)
            {
                comboPrinterList = new();
                ComboBoxData cbd = new ComboBoxData()
                { Value = "0", Index = 0, Text = "N/A" };
                comboPrinterList.Add(cbd);
                // Adds Printer1 to Printer14, with value and index equal to the number, giving 15
                // entries in all. There is no space between the word and the number in the text.
                for (int printerNum = 1; printerNum <= 14; printerNum++)
                {
                    cbd = new ComboBoxData()
                    { Value = printerNum.ToString(), Index = printerNum, Text = "Printer" + printerNum.ToString() };
                    comboPrinterList.Add(cbd);
                }
            }
            return comboPrinterList;
        }

        /// <summary>
        /// Lists speeds in bits per second from 300 to 115200. Each rate is double the one before,
        /// except 57600, which is 1.5 times 38400.
        /// </summary>
        public static List<ComboBoxData> ComboDeviceSpeed()
        {
            if (comboSpeedList == null)
            {
                comboSpeedList = new();
                // Value holds the rate as a digit string, and Index holds its position from 0 to
                // 9. Unlike the printer list, Index is not the same as Value here, so callers must
                // pick the field they need.
                ComboBoxData cbd = new ComboBoxData()
                { Value = "300", Index = 0, Text = "300 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "600", Index = 1, Text = "600 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "1200", Index = 2, Text = "1200 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "2400", Index = 3, Text = "2400 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "4800", Index = 4, Text = "4800 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "9600", Index = 5, Text = "9600 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "19200", Index = 6, Text = "19200 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "38400", Index = 7, Text = "38400 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "57600", Index = 8, Text = "57600 bps" };
                comboSpeedList.Add(cbd);
                cbd = new ComboBoxData()
                { Value = "115200", Index = 9, Text = "115200 bps" };
                comboSpeedList.Add(cbd);
            }
            return comboSpeedList;
        }
    }
}
