/*
 * Turns a license code string into per-product counts for one machine. Analysis RSA-decrypts the
 * code with a private key and deserializes the plain text as a JSON list of LicenseCodeInfo. It
 * then emits a count for each entry that has expired or that matches targetCode. Blank input, or
 * any exception along the way, returns an empty list.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseParser
    {
        public static IEnumerable<LicenseCountInfo> Analysis(string targetCode, string licenseCode)
        {
            IList<LicenseCountInfo> lst = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(licenseCode))
                {
                    //解析license
                    lst = new List<LicenseCountInfo>();
                    var licenseList = JsonHelper.DeserializeJsonToObject<List<LicenseCodeInfo>>(
                        RSAHelper.Decrypt(RSAHelper.RSAKeyConverter.ToXmlPrivateKey("YOUR_LICENSE_RSA_PRIVATE_KEY"), licenseCode));
                    foreach (var license in licenseList)
                    {
                        /*
                         * 1.日期不合法
                         */
                        if (license.GetEndDate() < DateUtils.UtcTime.Date)
                        {
                            // Expired entries are recorded with count 0 before the target check,
                            // so they appear even when they belong to another machine.
                            lst.Add(new LicenseCountInfo()
                            {
                                ProductCode = license.productCode, LicenseCount = 0, PriceProductType = license.PriceProductType
                            });
                            continue;
                        }
                        /*
                         * 2.目标号不匹配,授权不通过
                         */
                        if (license.targetCode != targetCode)
                            continue;
                        // For example, a current entry for this target with peripheralNumbers 3
                        // yields count 3, while a current entry for another target yields nothing.
                        lst.Add(new LicenseCountInfo()
                        {
                            ProductCode = license.productCode, LicenseCount = license.peripheralNumbers, PriceProductType = license.PriceProductType
                        });
                    }

                    return lst;
                }
            }
            catch (Exception ex)
            {
                Common.Helper.LogHelper.Error("license校验异常", ex);
            }

            // An exception part way through the loop drops any entries already collected, so the
            // caller gets an empty list, just as for blank input.
            return new List<LicenseCountInfo>();
        }
    }
}
