using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 商品配料说明，主键 ItemCode
    /// </summary>
    [TableName("IngredientsTable")]
    public class IngredientsInfo : AbstractBaseEntity
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [IdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 配料
        /// </summary>
        public string Ingredients { get; set; }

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
