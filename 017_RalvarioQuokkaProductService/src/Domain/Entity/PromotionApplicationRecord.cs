using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 促销适用记录实体（审计单）。
    ///
    /// 数据库表：PromotionApplicationRecord
    ///
    /// 记录每单被促销引擎评估后的输入、命中、归因与核验结果。
    /// </summary>
    [TableName("PromotionApplicationRecord")]
    public class PromotionApplicationRecord : AbstractBaseEntity
    {
        /// <summary>
        /// 主键。
        /// </summary>
        [IdField]
        public long Id { get; set; }

        /// <summary>
        /// 订单编号。
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 适用动作发生时间。
        /// </summary>
        public DateTime EvaluatedAt { get; set; }

        /// <summary>
        /// 适用引擎版本号。
        /// </summary>
        public string EngineVersion { get; set; }

        /// <summary>
        /// 快照 schema 版本号。
        /// </summary>
        public int SchemaVersion { get; set; }

        /// <summary>
        /// 活跃促销规则合集签名，用于快速判定促销规则变更。
        /// </summary>
        public string RulesetEtag { get; set; }

        /// <summary>
        /// 订单来源渠道。
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 计价模式快照。
        /// </summary>
        public string PricingMode { get; set; }

        /// <summary>
        /// 触发促销前的菜品金额合计（最小货币单位整数）。
        /// </summary>
        public long OrderSubtotalMinor { get; set; }

        /// <summary>
        /// 最终订单应收金额（最小货币单位整数）。
        /// </summary>
        public long OrderTotalMinor { get; set; }

        /// <summary>
        /// 实际命中并采用的促销编号。
        /// </summary>
        public string AppliedPromotionId { get; set; }

        /// <summary>
        /// 促销规则版本。
        /// </summary>
        public long PromotionVersion { get; set; }

        /// <summary>
        /// 促销名称快照。
        /// </summary>
        public string PromotionName { get; set; }

        /// <summary>
        /// 奖励类型。
        /// </summary>
        public string RewardType { get; set; }

        /// <summary>
        /// 整单折扣总额（最小货币单位整数）。
        /// </summary>
        public long TotalDiscountMinor { get; set; }

        /// <summary>
        /// 促销命中后的菜品归因列表 JSON 原始字符串。
        /// </summary>
        public string LineAttributionsJson { get; set; }

        /// <summary>
        /// 费用归因列表 JSON 原始字符串。
        /// </summary>
        public string FeeAttributionsJson { get; set; }

        /// <summary>
        /// 核验结果原始 JSON 字符串。
        /// </summary>
        public string VerifyResult { get; set; }

        /// <summary>
        /// 记录创建时间。
        /// </summary>
        public DateTime CreatedAt { get; set; }
    }
}
