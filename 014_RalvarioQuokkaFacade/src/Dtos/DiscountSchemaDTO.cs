using System;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Same fields as LocalDiscountSchemaDTO. CreateAt has no custom converter here, so it
    /// serializes in Newtonsoft's default ISO form, with the T separator and any fraction.
    /// </summary>
    public class DiscountSchemaDTO
    {

        /// <summary>
        /// 优惠方案编号
        /// </summary>
		public string SchemaCode { get; set; }

        /// <summary>
        /// 优惠方案名称
        /// </summary>
		public string SchemaName { get; set; }

        /// <summary>
        /// 优惠比例
        /// </summary>
		public decimal Rate { get; set; }

        /// <summary>
        /// 优惠类型
        /// </summary>
		public DiscountSchemaKindEnum Kind { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
		public bool Active { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
		public string CreateBy { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
		public DateTime CreateAt { get; set; }
    }
}
