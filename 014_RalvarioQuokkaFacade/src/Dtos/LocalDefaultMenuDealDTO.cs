using System;
using Newtonsoft.Json;
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// CreatedAt and UpdatedAt travel as "yyyy-MM-dd HH:mm:ss". A missing value stays
    /// DateTime.MinValue.
    /// </summary>
    public class LocalDefaultMenuDealDTO
	{
		/// <summary>
		/// Declaring this keeps a parameterless constructor for deserialization even if another
		/// constructor is added later.
		/// </summary>
		public LocalDefaultMenuDealDTO()
		{
		}

        /// <summary>
        /// 门店ID
        /// </summary>
		public long PId { get; set; }

        /// <summary>
        /// 指示菜品类型
        /// </summary>
		public DefaultMenuDealTypeEnum DealType { get; set; }

        /// <summary>
        /// item 元素编码
        /// </summary>
		public string MenuItemCode { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime UpdatedAt { get; set; }
	}
}
