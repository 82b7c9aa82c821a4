using System.ComponentModel;

namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// Condition of an order line; stored as an int in OrderItem.Condition.
    /// 0 (priced item) and 9 (set item) are sales lines, every other value is an instruction
    /// (see DailyReportRepository). Free and Cancel share the online order's values (Free 8, Refund 4).
    /// </summary>
    public enum ItemConditionEnum
    {
        // A sales line prints with no condition mark before its description.
        [Description("")]
        Normal = 0,
        [Description("")]
        PRICED_ITEM = 0,
        Instruction = 1,
        Cancel = 4,
        UnChanged = 5,
        NEW = 6,
        Free = 8,
        SubMenu = 9,
        SET_ITEM = 9,
    }
}
