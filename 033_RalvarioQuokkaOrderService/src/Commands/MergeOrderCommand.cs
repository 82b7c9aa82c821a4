/*
 * Carries a request to merge an order onto a target table. Data annotations mark the order number,
 * operator, machine and target table as required, while the target order number, item list and
 * Iso3 are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Order.Service.Commands
{
    public class MergeOrderCommand
    {
        [Required]
        public string OrderNo { get; set; }
        /// <summary>
        /// 操作员(必输)
        /// </summary>
        [Required]
        public string OpName { get; set; }
        /// <summary>
        /// 操作机台(必输)
        /// </summary>
        [Required]
        public string MachineID { get; set; }
        /// <summary>
        /// 合并到的台号（必输）
        /// </summary>
        [Required]
        public string TargetTableNo { get; set; }

        /// <summary>
        /// Optional. TargetTableNo is the required target, so this may be left null.
        /// </summary>
        public string TargetOrderNo { get; set; }

        public IList<MergeOrderItem> Items { get; set; }

        public string Iso3 { get; set; }
    }

    public class MergeOrderItem
    {
        /// <summary>
        /// Identifies a line of the order being merged; ItemCode is required for each item, and Qty
        /// is that line's quantity in the merge.
        /// </summary>
        public int IDNo { get; set; }
        [Required]
        public string ItemCode { get; set; }

        public decimal Qty { get; set; }

        /// <summary>
        /// 其他费商品特殊处理：合并时除其他费商品之外，都加入父级商品
        /// </summary>
        public bool OtherChargeItem { get; set; }
    }
}
