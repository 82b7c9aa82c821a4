using System;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// One price row of an item. PriceKind 0 marks the default price, and several rows per item are
    /// expected.
    /// </summary>
    public class MenuItemPriceDTO
    {
        [Obsolete("暂保留多语言兼容前端")]
        public string SubDescription { get; set; }

        /// <summary>
        /// 当前Culture的辅助描述
        /// </summary>
        public string CultureSubDescription { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public decimal OriPrice { get; set; }

        /// <summary>
        /// Packaging price kept apart from Price.
        /// </summary>
        public decimal PackagePrice { get; set; }

        /// <summary>
        /// 周末价格
        /// </summary>
        public decimal WeekendPrice { get; set; }

        /// <summary>
        /// 快乐时辰价格
        /// </summary>
        public decimal HappyHourPrice { get; set; }

        /// <summary>
        /// 价格种类, 0 for default price
        /// </summary>
        public int PriceKind { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 兑换所需积分
        /// </summary>
        public decimal RequiredPoints { get; set; }
    }
}
