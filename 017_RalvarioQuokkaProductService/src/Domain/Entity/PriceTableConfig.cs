using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Enums;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 价格表规则，主键 PriceTableCode。ItemCodes、CategoryCodes、Channels、ItemTypes 以逗号分隔存放
    /// </summary>
    [TableName("PriceTableConfig")]
    public class PriceTableConfig : AbstractBaseEntity
    {
        /// <summary>
        /// 价格表编码
        /// </summary>
        [IdField]
        public string PriceTableCode { get; set; }

        /// <summary>
        /// 价格表名称
        /// </summary>
        public string PriceTableName { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 舍入方式
        /// </summary>
        public RoundingTypeEnum RoundingType { get; set; }

        /// <summary>
        /// 抹去的分数
        /// </summary>
        public int CentOff { get; set; }

        /// <summary>
        /// 调价方式
        /// </summary>
        public PriceTypeEnum PriceType { get; set; }

        /// <summary>
        /// 比例
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemCodes { get; set; }

        /// <summary>
        /// 类别编码
        /// </summary>
        public string CategoryCodes { get; set; }

        /// <summary>
        /// 渠道
        /// </summary>
        public string Channels { get; set; }

        /// <summary>
        /// 条目类型
        /// </summary>
        public string ItemTypes { get; set; }

        /// <summary>
        /// 状态，0 有效，1 停用
        /// </summary>
        public int Status { get; set; }
    }
}
