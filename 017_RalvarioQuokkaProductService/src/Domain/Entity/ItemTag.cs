using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 商品标签，主键 Code
    /// </summary>
    [TableName("ItemTag")]
    public class ItemTag : AbstractBaseEntity
    {
        /// <summary>
        /// 标签编码
        /// </summary>
        [IdField]
        public string Code { get; set; }

        /// <summary>
        /// 名称（第一语言）
        /// </summary>
        public string Description1 { get; set; }

        /// <summary>
        /// 名称（第二语言）
        /// </summary>
        public string Description2 { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string Color { get; set; }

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
