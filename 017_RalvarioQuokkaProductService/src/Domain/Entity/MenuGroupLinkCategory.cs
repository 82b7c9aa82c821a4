using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Service.Domain.Entity
{
    /// <summary>
    /// 菜单分组与类别的关联，键为 MenuGroupCode + CategoryCode
    /// </summary>
    [TableName("MenuGroupLinkCategory")]
    public class MenuGroupLinkCategory : AbstractBaseEntity
    {
        /// <summary>
        /// 菜单分组编码
        /// </summary>
        [IdField]
        public string MenuGroupCode { get; set; }

        /// <summary>
        /// 类别编码
        /// </summary>
        [ParentIdField]
        public string CategoryCode { get; set; }

        /// <summary>
        /// 类别在分组内的排序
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
