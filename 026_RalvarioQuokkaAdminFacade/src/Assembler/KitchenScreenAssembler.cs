/*
 * Builds the kitchen-screen choices for a combo box: an "N/A" entry with value "0" and index 0,
 * then screens 1 to 12 whose value and index both equal the screen number.
 */
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Admin.Facade.Assembler
{
    public class KitchenScreenAssembler
    {
        private static List<ComboBoxData> comboScreenList;
        public static List<ComboBoxData> ComboScreenList()
        {
            // The list is built on the first call only, and later calls return the same instance,
            // so a change made by one caller is seen by all.
            if (comboScreenList == null)
            {
                comboScreenList = new();
                ComboBoxData cbd = new ComboBoxData()
                { Value = "0", Index = 0, Text = "N/A" };
                comboScreenList.Add(cbd);
                for (int screenNum = 1; screenNum <= 12; screenNum++)
                {
                    cbd = new ComboBoxData()
                    { Value = screenNum.ToString(), Index = screenNum, Text = "Kitchen Screen " + screenNum.ToString() };
                    comboScreenList.Add(cbd);
                }
            }
            return comboScreenList;
        }
    }
}
