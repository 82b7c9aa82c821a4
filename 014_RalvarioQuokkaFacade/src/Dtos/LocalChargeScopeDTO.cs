using System;
using Newtonsoft.Json;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Facade.Dtos
{
	/// <summary>
	/// Local form of a charge scope. All four dates use CustomIsoDateTimeConverter, so they travel
	/// as "yyyy-MM-dd HH:mm:ss" with no offset or fraction. A date left out of the body stays
	/// DateTime.MinValue. Each ApplyOn flag covers one order mode and defaults to false, so a scope
	/// with none of them set applies to no mode. Frequency is free text with no check here.
	/// </summary>
	public class LocalChargeScopeDTO
	{
        /// <summary>
        /// 附加费率
        /// </summary>
		public decimal ChargeRate { get; set; }

        /// <summary>
        /// 收费方式
        /// </summary>
		public ChargeScopeModelEnum Model { get; set; }

        /// <summary>
        /// 收费频率
        /// </summary>
		public string Frequency { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
		public DateTime StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
		public DateTime EndTime { get; set; }

        /// <summary>
        /// 适用于Dine in模式
        /// </summary>
		public bool ApplyOnDineIn { get; set; }

        /// <summary>
        /// 适用于Takeaway模式
        /// </summary>
		public bool ApplyOnTakeaway { get; set; }

        /// <summary>
        /// 适用于Quick sale模式
        /// </summary>
		public bool ApplyOnQuickSale { get; set; }

        /// <summary>
        /// 适用于Delivery模式
        /// </summary>
		public bool ApplyOnDelivery { get; set; }

        /// <summary>
        /// 适用于Pickup模式
        /// </summary>
		public bool ApplyOnPickup { get; set; }

        /// <summary>
        /// 数据创建时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 数据最后修改时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime UpdatedAt { get; set; }
    }
}
