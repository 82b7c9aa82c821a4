/*
 * Plain licence model with no table mapping. It holds merchant and branch identifiers, feature
 * switches and a per-product licence table in licenseCountDic, keyed by product code. The
 * dictionary is created lazily on the first AddLicenseCound call, so the lookup methods and
 * ClearLicenseCount tolerate it being null.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 授权JSON 模型
    /// </summary>
    public class OrganizationLicense
    {
        public string MerchantId { get; set; }

        public string BranchId { get; set; }

        public string LicenseCode { get; set; }

        public bool EnableServer { get; set; }

        public bool EnableOnlineOrder { get; set; }
        public bool EnableReservation { get; set; }

        //主机授权产品数量清单
        public Dictionary<string, ProductLicense> licenseCountDic;

        public SysDeployModelEnum SysDeployModel { get; set; }

        /// <summary>
        /// Returns 0 when the dictionary is null or has no entry for productCode.
        /// </summary>
        public int GetLicenseCount(string productCode)
        {
            ProductLicense productLicense = null;
            // The null-conditional call skips the lookup when no licence has been added yet,
            // leaving productLicense null.
            licenseCountDic?.TryGetValue(productCode, out productLicense);
            if (productLicense == null)
            {
                return 0;
            }
            return productLicense.LicenseCount;
        }

        /// <summary>
        /// Returns null in the same cases where GetLicenseCount returns 0.
        /// </summary>
        public ProductLicense GetProductLicense(string productCode)
        {
            ProductLicense productLicense = null;
            licenseCountDic?.TryGetValue(productCode, out productLicense);
            return productLicense;
        }

        public void AddLicenseCound(string productCode, ProductLicense productLicense)
        {
            if (licenseCountDic == null)
            {
                licenseCountDic = new Dictionary<string, ProductLicense>();
            }
            // Removing first turns Add into an insert-or-replace; Add alone throws on a duplicate
            // key.
            licenseCountDic.Remove(productCode);
            licenseCountDic.Add(productCode, productLicense);
        }

        public void ClearLicenseCount()
        {
            // The dictionary instance is kept but emptied, so later lookups return 0 or null until
            // entries are added again.
            licenseCountDic?.Clear();
        }

    }

}
