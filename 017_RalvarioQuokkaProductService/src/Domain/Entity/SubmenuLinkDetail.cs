using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 套餐子菜单明细，键为 SubMenuCode + ItemCode，按 OrderIndex 排序
    /// </summary>
    [TableName("SubMenuLinkDetail")]
    public class SubmenuLinkDetail : AbstractBaseEntity
    {
        /// <summary>
        /// 套餐商品编码
        /// </summary>
        [ParentIdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 子菜单商品编码
        /// </summary>
        [IdField]
        public string SubMenuCode { get; set; }

        /// <summary>
        /// 是否可选
        /// </summary>
        public bool ChoiceItem { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal SalesPrice { get; set; }

        /// <summary>
        /// 是否做法
        /// </summary>
        public bool Instruction { get; set; }

        /// <summary>
        /// 是否按最高价收费
        /// </summary>
        public bool MaximunCharge { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal SalesQty { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [OrderByField]
        public int OrderIndex { get; set; }

        /// <summary>
        /// 是否多规格价格
        /// </summary>
        public bool MultiPrice { get; set; }

        /// <summary>
        /// 是否默认选中
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 默认规格
        /// </summary>
        public int DefaultPriceKind { get; set; }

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
