using System.Collections.Generic;

namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 拆单支付的命令
    /// </summary>
    public class SplitPayCommand : PayCommand
    {
        /// <summary>
        /// 被支付的商品列表
        /// </summary>
        public IList<PayOrderItem> Items { get; set; }
    }
}
