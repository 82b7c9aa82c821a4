using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 套餐子菜单头，每个商品一行，主键 ItemCode
    /// </summary>
    [TableName("SubMenuLinkHead")]
    public class SubmenuLinkHead : AbstractBaseEntity
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [IdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 是否子分类
        /// </summary>
        public bool SubCategory { get; set; }

        /// <summary>
        /// 是否自动弹出子菜单
        /// </summary>
        public bool AutoShowSubMenu { get; set; }

        /// <summary>
        /// 最多选择数
        /// </summary>
        public int NumberOfChoice { get; set; }

        /// <summary>
        /// 最少选择数
        /// </summary>
        public int MinNumberOfChoice { get; set; }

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
