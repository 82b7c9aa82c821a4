using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 商品的做法/选项分组，每个商品每种 Kind 一行，键为 Kind + ItemCode
    /// </summary>
    [TableName("InstructionLinkGroup")]
    public class InstructionLinkGroup : AbstractBaseEntity
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [ParentIdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 分组种类
        /// </summary>
        [IdField]
        public int Kind { get; set; }

        /// <summary>
        /// 子分组编码，空时按 Kind 命名
        /// </summary>
        public string SubGroupCode { get; set; }

        /// <summary>
        /// 是否单选
        /// </summary>
        public bool SingleChoice { get; set; }

        /// <summary>
        /// 最少选择数
        /// </summary>
        public int MinNumberOfChoice { get; set; }

        /// <summary>
        /// 最多选择数
        /// </summary>
        public int MaxNumberOfChoice { get; set; }

        /// <summary>
        /// POS 是否限制数量
        /// </summary>
        public bool PosSupportsQuantityLimit { get; set; }

        /// <summary>
        /// POS 是否支持默认选择
        /// </summary>
        public bool PosSupportsDefaultSelection { get; set; }

        /// <summary>
        /// 处理方式
        /// </summary>
        public int DealMethod { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string MenuVersion { get; set; }
    }
}
