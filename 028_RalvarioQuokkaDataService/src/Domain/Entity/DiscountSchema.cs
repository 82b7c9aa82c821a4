using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Enums;

// ReSharper disable StringLiteralTypo

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 折扣组合
    /// </summary>
    [TableName("discountschema")]
    public class DiscountSchema : AbstractBaseEntity
    {
        /// <summary>
        /// 编码
        /// </summary>
        [IdField]
        public string SchemaCode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        /// 比例
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// 优惠方式 
        /// </summary>
        public DiscountSchemaKindEnum Kind { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateBy { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateAt { get; set; }
    }
}
