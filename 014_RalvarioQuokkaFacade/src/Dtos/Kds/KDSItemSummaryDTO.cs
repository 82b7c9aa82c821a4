/*
 * Holds only settable properties and no logic. Qty is a decimal, so fractional quantities sum
 * exactly, for example 0.5 + 1.5 gives 2.
 */
using System;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 厨房屏菜品汇总的一行：同一菜品、价格选择和特殊要求的数量合计。
    /// </summary>
    public class KDSItemSummaryDTO
    {
        public string ItemCode { get; set; }

        public decimal Qty { get; set; }

        public string SpecialOrder { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string SubDescription { get; set; }

        public bool TimeConsumingItem { get; set; }

        public DateTime LastPrepareTime { get; set; }
    }
}
