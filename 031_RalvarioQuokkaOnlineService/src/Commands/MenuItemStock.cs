using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 库存同步 - MenuItemStock
    /// </summary>
    public class MenuItemStock
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        [Required]
        public string productCode { get; set; }

        /// <summary>
        /// 控制库存标志
        /// 控制库存标志为 EmarkAvailableNum > BufferSize + Surplus
        /// </summary>
        public bool controlFlag { get; set; }

        /// <summary>
        /// 库存 - 折算后的预留量
        /// Surplus + BufferSize = X
        /// EmarkAvailableNum > X , controlFlag = true
        /// EmarkAvailableNum - X = 预留量 Y
        /// EmarkAvailableNum < X , controlFlag = false
        /// stock = 预留量Y / 商品的除法因子
        /// stock = 预留量Y / SubuMenuItemDivisor
        /// </summary>
        public decimal stock { get; set; }
    }

    /// <summary>
    /// 同步库存
    /// </summary>
    public class MenuItemStockReq
    {
        /// <summary>
        /// Each entry carries its own controlFlag and stock, so one request can enable control for
        /// some items and disable it for others.
        /// </summary>
        public List<MenuItemStock> menuItemStocks { get; set; }
    }
}
