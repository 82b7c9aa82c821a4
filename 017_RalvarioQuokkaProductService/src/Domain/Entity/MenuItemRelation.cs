using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 商品的关联商品，主键 BuzId
    /// </summary>
    [TableName("MenuItemRelation")]
    public class MenuItemRelation : AbstractBuzIdEntity
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 链接商品编码
        /// </summary>
        public string LinkItemCode { get; set; }

        /// <summary>
        /// 关联商品编码
        /// </summary>
        public string RelateItemCode { get; set; }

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
