/*
 * Defines the buffet entry-condition repository. It takes all data access from the generic base
 * repository and overrides only the list of queryable columns for the condition entity.
 */
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;

namespace Ralvario.Quokka.Product.Repository
{
    /// <summary>
    /// 自助餐进店条件仓储实现
    /// </summary>
    public class BuffetConditionRepository
        : Ralvario.Infrastructure.Common.DDD.BaseRepository<BuffetCondition>,
          IBuffetConditionRepository
    {
        /// <summary>进店条件表的可查询列清单</summary>
        public override string[] ListColumns()
        {
            // The column names are plain strings that nothing here checks, so each must match the
            // table column and the entity property exactly. A new persisted field needs an entry
            // here too.
            return new[]
            {
                "ConditionCode",
                "PlanName",
                "TriggerItemCode",
                "EnabledFlag",
                "DurationMinutes",
                "ReminderBeforeMinutes",
                "LastOrderBeforeMinutes",
                "MaxItemsPerSubmission",
                "DefaultMaxPerOrder",
                "DefaultMaxPerGuest",
                "RequirePortionEqualsPersons",
                "NoTakeaway",
                "OpenCategories",
                "ItemLimits"
            };
        }
    }
}
