using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 手动打印Customer Reciept
    /// </summary>
    public class ManualPrintReceiptCommand
    {
        /// <summary>
        /// 账单号
        /// </summary>
        [Required]
        public string OrderNo { get; set; }
        /// <summary>
        /// 类型 1：全部 2:选中某些
        /// </summary>
        [Required]
        public int Type { get; set; }
        /// <summary>
        /// 联动数据
        /// </summary>
        public List<int> IDNos { get; set; }
        /// <summary>
        /// 操作员号
        /// </summary>
        public string OpName { get; set; }
    }
}
