using System;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 自助餐（吃到飽）条件配置实体。
    ///
    /// 数据库表：buffetcondition
    ///
    /// 主键为触发条件 ItemCode。
    /// 复合字段（OpenCategories / ItemLimits）使用 JSON 字符串存储。
    /// </summary>
    [TableName("buffetcondition")]
    public class BuffetCondition : AbstractBaseEntity
    {
        /// <summary>
        /// 触发条件 ItemCode（主键）。
        /// </summary>
        [IdField]
        public string ConditionCode { get; set; }

        /// <summary>
        /// 计划名称。
        /// </summary>
        public string PlanName { get; set; }

        /// <summary>
        /// 触发条件 ItemCode。
        /// </summary>
        public string TriggerItemCode { get; set; }

        /// <summary>
        /// 启用状态（EnabledFlag）；false 表示停用。
        /// </summary>
        public bool EnabledFlag { get; set; }

        /// <summary>
        /// 用餐时长（分钟）。
        /// </summary>
        public int? DurationMinutes { get; set; }

        /// <summary>
        /// 提醒时间（到期前分钟数）。
        /// </summary>
        public int? ReminderBeforeMinutes { get; set; }

        /// <summary>
        /// 结单时间（到期前分钟数）。
        /// </summary>
        public int? LastOrderBeforeMinutes { get; set; }

        /// <summary>
        /// 每次提交点单的菜品种类上限。
        /// </summary>
        public int? MaxItemsPerSubmission { get; set; }

        /// <summary>
        /// 默认每份菜品每单最大点单数。
        /// </summary>
        public int? DefaultMaxPerOrder { get; set; }

        /// <summary>
        /// 默认每位客人最大点单数（单个菜品）。
        /// </summary>
        public int? DefaultMaxPerGuest { get; set; }

        /// <summary>
        /// 份量限制开关。
        /// </summary>
        public bool? RequirePortionEqualsPersons { get; set; }

        /// <summary>
        /// 禁止带走开关。
        /// </summary>
        public bool? NoTakeaway { get; set; }

        /// <summary>
        /// 开放餐段分类数组 —— JSON 字符串存储。
        /// </summary>
        [JsonConverter(typeof(RawJsonStringConverter))]
        public string OpenCategories { get; set; }

        /// <summary>
        /// 菜品规则数组 —— 整体作为 JSON 字符串存储。
        /// </summary>
        [JsonConverter(typeof(RawJsonStringConverter))]
        public string ItemLimits { get; set; }

        /// <summary>
        /// 处理方式。
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 配置版本号。
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本。
        /// </summary>
        public string MenuVersion { get; set; }

        /// <summary>
        /// 无参构造 —— 反序列化兼容。
        /// </summary>
        public BuffetCondition()
        {
        }
    }
}
