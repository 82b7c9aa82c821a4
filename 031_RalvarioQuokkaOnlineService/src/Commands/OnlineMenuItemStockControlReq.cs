using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 启用预售模式
    /// </summary>
    public class OnlineMenuItemStockControlReq
    {
        /// <summary>
        /// productCode is the only member marked required. It is enforced only where data
        /// annotations are validated.
        /// </summary>
        [Required]
        public string productCode { get; set; }
        /// <summary>
        /// 开启预售模式/控制库存 -- echidna用来判断在线订餐是否可下单
        /// </summary>
        public bool controlFlag { get; set; }
        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
    }
}
