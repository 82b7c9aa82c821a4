/*
 * Defines the promotion application record repository. It relies on the generic base repository
 * for data access and overrides only the queryable column list.
 */
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Repository
{
    /// <summary>
    /// 促销命中记录仓储实现
    /// </summary>
    public class PromotionApplicationRecordRepository
        : Ralvario.Infrastructure.Common.DDD.BaseRepository<PromotionApplicationRecord>,
          IPromotionApplicationRecordRepository
    {
        /// <summary>促销命中记录表的可查询列清单</summary>
        public override string[] ListColumns()
        {
            // Each name must match both the table column and the entity property, because the list
            // is plain strings that nothing here checks. Any new persisted field on the record
            // needs an entry in this list as well.
            return new[]
            {
                "Id",
                "OrderId",
                "EvaluatedAt",
                "EngineVersion",
                "SchemaVersion",
                "RulesetEtag",
                "Channel",
                "PricingMode",
                "OrderSubtotalMinor",
                "OrderTotalMinor",
                "AppliedPromotionId",
                "PromotionVersion",
                "PromotionName",
                "RewardType",
                "TotalDiscountMinor",
                "LineAttributionsJson",
                "FeeAttributionsJson",
                "VerifyResult",
                "CreatedAt"
            };
        }
    }
}
