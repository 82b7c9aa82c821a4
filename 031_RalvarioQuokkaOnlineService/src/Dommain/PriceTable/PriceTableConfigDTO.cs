using System;
using System.Collections.Generic;
using Ralvario.Quokka.Product.Service.Domain.Enums;

namespace Ralvario.Quokka.Online.Service.Dommain.PriceTable
{
    /// <summary>
    /// One price table and the items, categories, channels and item types it applies to.
    /// </summary>
    public class PriceTableConfigDTO
    {
        /// <summary>
        /// 价目表代码
        /// </summary>
        public string PriceTableCode { get; set; }

        /// <summary>
        /// 价目表名称
        /// </summary>
        public string PriceTableName { get; set; }

        /// <summary>
        /// 进位（舍入）方式（0无 1向上 2向下 3四舍五入）
        /// </summary>
        public RoundingTypeEnum RoundingType { get; set; }

        /// <summary>
        /// 抹零（0个分(无) 1个角 2全数）
        /// </summary>
        public int CentOff { get; set; }

        /// <summary>
        /// 价目类型 - 只支持折扣
        /// 0-加价 1-折扣 2-覆盖
        /// </summary>
        public PriceTypeEnum PriceType { get; set; }

        /// <summary>
        /// 按点数 -- 无用
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// 按定额 -- 无用
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 商品
        /// </summary>
        public List<string> ItemCodes { get; set; }

        /// <summary>
        /// 分类
        /// </summary>
        public List<string> CategoryCodes { get; set; }

        /// <summary>
        /// 渠道
        /// </summary>
        public List<int> Channels { get; set; }

        /// <summary>
        /// 商品类型 - 指定折扣范围
        /// </summary>
        public List<int> ItemTypes { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 停用(删除)标记
        /// </summary>
        public bool StopFlag { get; set; }
    }
}
