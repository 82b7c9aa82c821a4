using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 门店配置信息模型 （用于实际操作数据库实体填充）
    /// </summary>
	public class LocalConfigDTO
	{
        /// <summary>
        /// 门店权限配置
        /// </summary>
		public IEnumerable<LocalAccessMenuDTO> AccessMenus { get; set; }

        /// <summary>
        /// 门店渠道配置列表
        /// </summary>
		public IEnumerable<LocalChargeScopeDTO> ChargeScopes { get; set; }

        /// <summary>
        /// 门店优惠配置列表
        /// </summary>
		public IEnumerable<LocalDiscountSchemaDTO> DiscountSchemas { get; set; }

        /// <summary>
        /// 门店支付方式配置列表
        /// </summary>
		public IEnumerable<PaymentMethod> PaymentMethods { get; set; }

		/// <summary>
        /// 图片配置列表
        /// </summary>
		public IEnumerable<LocalPictureMetaDTO> PictureMetas { get; set; }

        /// <summary>
        /// 特定时间配置列表
        /// </summary>
		public IEnumerable<SpecialDay> SpecialDays { get; set; }

        /// <summary>
        /// 桌子页面列表
        /// </summary>
		public IEnumerable<TablePage> TablePages { get; set; }

        /// <summary>
        /// 桌子组配置
        /// </summary>
		public IEnumerable<LocalTableSetDTO> TableSets { get; set; }

        /// <summary>
        /// 用户角色配置
        /// </summary>
		public IEnumerable<UserGroup> UserGroups { get; set; }

		/// <summary>
        /// sys参数配置
        /// </summary>
		public IEnumerable<SysParameter> SysParameters { get; set; }

        /// <summary>
        /// default deal menu items
        /// </summary>
		public IEnumerable<LocalDefaultMenuDealDTO> DefaultMenuDeals { get; set; }

        /// <summary>
        /// 饿了么美团
        /// </summary>
		public SelfSetting SelfSetting { get; set; }

        /// <summary>
        /// 本地配置文件
        /// </summary>
		public LocalProfileDTO Profile { get; set; }
    }
}
