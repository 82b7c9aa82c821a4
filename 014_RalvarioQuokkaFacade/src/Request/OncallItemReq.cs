/*
 * Lists order lines, each by item code and IDNo, under an order number and a machine ID.
 */
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class OncallItemDetail
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string itemCode { get; set; }
        /// <summary>
        /// 菜品序号
        /// </summary>
        public int IDNo { get; set; }
    }
    public class OncallItemReq
    {
        [Required]
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 菜品
        /// </summary>
        public List<OncallItemDetail> Items { get; set; }
        [Required]
        /// <summary>
        /// POS机唯一识别码
        /// </summary>
        public string MachineID { get; set; }
    }
}
