using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 记录被支付的商品信息
    /// </summary>
    public class PayOrderItem
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int IDNo { get; set; }

        /// <summary>
        /// 商品码
        /// </summary>
        [Required]
        public string ItemCode { get; set; }

        /// <summary>
        /// 付款的数量
        /// </summary>
        public decimal PaidQty { get; set; }
    }
}
