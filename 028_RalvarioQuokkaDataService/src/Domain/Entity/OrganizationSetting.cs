using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Data.Service.Domain.Enums;

// ReSharper disable StringLiteralTypo

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 机构配置
    /// </summary>
    [TableName("organizationsetting")]
    public class OrganizationSetting : AbstractBaseEntity
    {
        /// <summary>
        /// 商家代号
        /// </summary>
        [ParentIdField]
        public string MerId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        [IdField]
        public string BranId { get; set; }

        /// <summary>
        /// 餐厅令牌
        /// </summary>
        public string SystemToken { get; set; }

        /// <summary>
        /// 加密餐厅令牌
        /// </summary>
        public string EncryptSystemToken { get; set; }

        /// <summary>
        /// 授权代码
        /// </summary>
        public string LicenseCode { get; set; }

        /// <summary>
        /// <see cref="SysDeployModelEnum"/>
        /// </summary>
        public SysDeployModelEnum SysDeployModel { get; set; }

        /// <summary>
        /// 门店地区
        /// </summary>
        public string BranchZoneId { get; set; }

        /// <summary>
        /// 启用云服务预订
        /// </summary>
        public bool EnableServer { get; set; }

        /// <summary>
        /// 启用线上下单
        /// </summary>
        public bool EnableOnlineOrder { get; set; }

        /// <summary>
        /// 启用预定
        /// </summary>
        public bool EnableReservation { get; set; } = false;

        /// <summary>
        /// 是否是生产环境
        /// </summary>
        public bool Live { get; set; } = true;

        /// <summary>
        /// 货币
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// 国家2位码
        /// </summary>
        public string Iso2 { get; set; }

        /// <summary>
        /// 国家3位码
        /// </summary>
        public string Iso3 { get; set; }

        /// <summary>
        /// 配置类型,默认：0本地+云端；1云端；2本地；
        /// </summary>
        public int ConfigType { get; set; }

        /// <summary>
        /// 加密字段
        /// </summary>
        public virtual void EncryptFields()
        {
            // Only a non-blank token is encrypted; with a blank token EncryptSystemToken keeps its
            // previous value.
            if (!string.IsNullOrWhiteSpace(SystemToken))
            {
                EncryptSystemToken = DesHelper.DesEncrypt(SystemToken);
            }
        }

        /// <summary>
        /// 解密字段
        /// </summary>
        public virtual void DescryptFields()
        {
            // Only a non-blank encrypted value is decrypted; otherwise SystemToken keeps whatever
            // it holds.
            if (!string.IsNullOrWhiteSpace(EncryptSystemToken))
            {
                SystemToken = DesHelper.DesDecrypt(EncryptSystemToken);
            }
        }
    }
}
