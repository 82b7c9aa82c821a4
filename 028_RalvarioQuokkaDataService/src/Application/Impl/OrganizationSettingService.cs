using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Platform.Remote.License;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Organization settings and the licence stored with them. The licence code is fetched from the
    /// licence server for this host (QuokkaStaticConfig.SysDeviceId) and only counts once
    /// LicenseParser has checked its dates and target.
    /// </summary>
    public class OrganizationSettingService : BaseService<OrganizationSetting, IOrganizationSettingRepository>, IOrganizationSettingService
    {
        /// <summary>
        /// Every product whose licence count the server checks.
        /// </summary>
        private static readonly List<string> LicenseProducts = new List<string>
        {
            "ralvario-pos", "ralvario-pos_pad", "ralvario-kds", "ralvario-to", "ralvario-ads",
            "online-order", "qrcode-order", "reservation", "crm"
        };

        [Inject]
        public ILicenseService LicenseService { get; set; }

        public OrganizationLicense GetLocalLicenseSetting()
        {
            return GetLocalLicenseSetting(RequestContext.MerchantId, RequestContext.BranchId);
        }

        /// <summary>
        /// Blank ids read the default setting. Without a setting the licence is empty, so every
        /// count is 0.
        /// </summary>
        public OrganizationLicense GetLocalLicenseSetting(string merchantId, string branchId)
        {
            var org = FindSetting(merchantId, branchId);
            var license = new OrganizationLicense { MerchantId = merchantId, BranchId = branchId };
            if (org == null)
            {
                return license;
            }
            license.MerchantId = org.MerId;
            license.BranchId = org.BranId;
            license.LicenseCode = org.LicenseCode;
            license.EnableServer = org.EnableServer;
            license.EnableOnlineOrder = org.EnableOnlineOrder;
            license.EnableReservation = org.EnableReservation;
            license.SysDeployModel = org.SysDeployModel;
            foreach (var count in LicenseParser.Analysis(QuokkaStaticConfig.SysDeviceId, org.LicenseCode))
            {
                license.AddLicenseCound(count.ProductCode, new ProductLicense
                {
                    ProductCode = count.ProductCode,
                    LicenseCount = count.LicenseCount,
                    PriceProductType = count.PriceProductType
                });
            }
            return license;
        }

        /// <summary>
        /// Asks the licence server again and stores the new code with the online order and
        /// reservation flags it grants.
        /// </summary>
        public OrganizationLicense RefreshLocalLicenseInfo()
        {
            var org = FindSetting(RequestContext.MerchantId, RequestContext.BranchId);
            if (org == null)
            {
                return GetLocalLicenseSetting();
            }
            var licenseCode = LicenseService.GetLicenseInfo(LicenseProducts, QuokkaStaticConfig.SysDeviceId);
            var counts = LicenseParser.Analysis(QuokkaStaticConfig.SysDeviceId, licenseCode).ToList();
            bool Licensed(string productCode) => counts.Any(x => x.ProductCode == productCode && x.LicenseCount > 0);
            GetRepository().ChangeLicenseCode(org.MerId, Licensed("online-order") || Licensed("qrcode-order"),
                Licensed("reservation"), org.BranId, licenseCode);
            DataChanged();
            return GetLocalLicenseSetting(org.MerId, org.BranId);
        }

        /// <summary>
        /// The token is stored encrypted; the branch contexts are rebuilt afterwards.
        /// </summary>
        public void AddOrUpdateOrgSetting(OrganizationSetting orgSetting)
        {
            orgSetting.EncryptFields();
            if (GetById(orgSetting.BranId, orgSetting.MerId) == null)
            {
                Add(orgSetting);
            }
            else
            {
                UpdateById(orgSetting, orgSetting.BranId, orgSetting.MerId);
            }
            InitBranchContexts();
        }

        /// <summary>
        /// Registers every stored branch, with its decrypted token, in BranchContext.
        /// </summary>
        public void InitBranchContexts()
        {
            foreach (var org in ListAll(false))
            {
                org.DescryptFields();
                BranchContext.AddOrUpdateBranch(new BranchContext
                {
                    MerId = org.MerId,
                    BranId = org.BranId,
                    SystemToken = org.SystemToken,
                    BranchZoneId = org.BranchZoneId,
                    SysDeployModel = org.SysDeployModel,
                    EnableServer = org.EnableServer,
                    EnableOnlineOrder = org.EnableOnlineOrder,
                    EnableReservation = org.EnableReservation,
                    Currency = org.Currency
                });
            }
        }

        private OrganizationSetting FindSetting(string merchantId, string branchId)
        {
            if (string.IsNullOrWhiteSpace(merchantId) || string.IsNullOrWhiteSpace(branchId))
            {
                return GetRepository().GetDefaultOrgSetting();
            }
            return GetById(branchId, merchantId);
        }
    }
}
