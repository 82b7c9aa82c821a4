using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 商品与标签的关联，键为 ItemTagCode + ItemCode
    /// </summary>
    [TableName("MenuItemTag")]
    public class MenuItemTag : AbstractBaseEntity
    {
        /// <summary>
        /// 标签编码
        /// </summary>
        [IdField]
        public string ItemTagCode { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [ParentIdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 标签在商品内的排序
        /// </summary>
        public int OrderIndex { get; set; }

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
