using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Employee.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// 门店配置信息模型 （用于云端配置信息返回）
    /// </summary>
	public class CloudConfigDTO
	{
        /// <summary>
        /// 门店权限配置
        /// </summary>
		public List<AccessMenu> AccessMenus { get; set; }

        /// <summary>
        /// 门店渠道配置列表
        /// </summary>
		public List<ChargeScope> ChargeScopes { get; set; }

        /// <summary>
        /// 门店优惠配置列表
        /// </summary>
		public List<DiscountSchema> DiscountSchemas { get; set; }

        /// <summary>
        /// 门店支付方式配置列表
        /// </summary>
		public List<PaymentMethod> PaymentMethods { get; set; }

		/// <summary>
        /// 图片配置列表
        /// </summary>
		public List<PictureMeta> PictureMetas { get; set; }

        /// <summary>
        /// 特定时间配置列表
        /// </summary>
		public List<SpecialDay> SpecialDays { get; set; }

        /// <summary>
        /// 桌子页面列表
        /// </summary>
		public List<TablePage> TablePages { get; set; }

        /// <summary>
        /// 桌子组配置
        /// </summary>
		public List<TableSet> TableSets { get; set; }

        /// <summary>
        /// 用户角色配置
        /// </summary>
		public List<UserGroup> UserGroups { get; set; }

		/// <summary>
        /// sys参数配置
        /// </summary>
		public List<SysParameterDTO> SysParameters { get; set; }

        /// <summary>
        /// default deal menu items
        /// </summary>
		public List<DefaultMenuDeal> DefaultMenuDeals { get; set; }

        /// <summary>
        /// 饿了么美团
        /// </summary>
		public SelfSetting SelfSetting { get; set; }

        /// <summary>
        /// 本地配置文件
        /// </summary>
		public LocalProfileDTO Profile { get; set; }

        /// <summary>
        /// 指示门店配置是以云端数据为主还是以Host端数据为主, ConfigTypeEnum
        /// </summary>
		public int BranchConfigType { get; set; }

        /// <summary>
        /// 配置数据最后修改时间，配置模块网关表示为LastPulledAt
        /// </summary>
        public Dictionary<ConfigTypeEnum, long> ConfigLastUpdateTimeMap { get; set; }
    }
}
