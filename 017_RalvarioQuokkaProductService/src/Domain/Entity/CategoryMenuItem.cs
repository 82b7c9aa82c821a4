using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 类别与商品的关联（按类别名称），键为 Category + ItemCode
    /// </summary>
    [TableName("CategoryMenuItem")]
    public class CategoryMenuItem : AbstractBaseEntity
    {
        /// <summary>
        /// 类别名称
        /// </summary>
        [IdField]
        public string Category { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [ParentIdField]
        public string ItemCode { get; set; }

        /// <summary>
        /// 商品在类别内的排序
        /// </summary>
        public int OrderIndex { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdatedAt { get; set; }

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
