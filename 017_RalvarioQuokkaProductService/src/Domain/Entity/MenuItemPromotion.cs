using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜品促销实体。
    ///
    /// 数据库表：MenuItemPromotion
    /// </summary>
    [TableName("MenuItemPromotion")]
    public class MenuItemPromotion : AbstractBaseEntity
    {
        /// <summary>
        /// 主键。
        /// </summary>
        [IdField]
        public long Id { get; set; }

        /// <summary>
        /// 促销业务标识。
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 促销名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 适用渠道。
        /// </summary>
        public string Channels { get; set; }

        /// <summary>
        /// 优先级。
        /// </summary>
        public long Priority { get; set; }

        /// <summary>
        /// 促销版本号。
        /// </summary>
        public long PromotionVersion { get; set; }

        /// <summary>
        /// 启用标志。
        /// </summary>
        public int Active { get; set; }

        /// <summary>
        /// 促销规则 ETag。
        /// </summary>
        public string RulesetEtag { get; set; }

        /// <summary>
        /// 完整促销定义 JSON。
        /// </summary>
        public string DefinitionJson { get; set; }

        /// <summary>
        /// 处理方式。
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 价格版本。
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本。
        /// </summary>
        public string MenuVersion { get; set; }
    }
}
