/*
 * Fetches a license code for the current merchant branch. GetLicenseInfo builds a
 * PosLicenseVerificationCommand from RequestContext and the product codes it is given.
 * VerificationLicense posts that command as JSON to the multi-license verification endpoint, and
 * the license code from the reply is returned as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.LocalConfig;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class LicenseService : ILicenseService
    {
        public String GetLicenseInfo(List<string> productCodes, string targetCode, string oldTargetCode = null, String source = null)
        {
            RespMessage<LicenseDTO> resp = new RespMessage<LicenseDTO>();

            // productCodes must not be null, because the LINQ Select throws before any request is
            // sent.
            resp = VerificationLicense(new PosLicenseVerificationCommand()
            {
                merchantId = RequestContext.MerchantId,
                branchId = RequestContext.BranchId,
                targetCode = targetCode,
                oldTargetCode = oldTargetCode,
                source = source,
                productList = productCodes.Select(x => new LicenseProductCommand() { productCode = x }).ToList()
            });

            if (resp != null)
            {
                // Only 1000 counts as success here, whereas ResponseMessage.IsSuccess also accepts
                // 2000. A missing Data or blank LicenseCode comes back as an empty string.
                if (resp.Code == "1000")
                {
                    var licenseCode = "";
                    if (resp.Data == null || string.IsNullOrWhiteSpace(resp.Data.LicenseCode))
                        licenseCode = "";
                    else
                        licenseCode = resp.Data.LicenseCode;
                    return licenseCode;
                }

                // Any other code raises an exception that carries the server's message.
                throw new Exception("GetLicenseInfo:" + resp.Message);
            }

            // A null reply from the helper gives an empty string instead of an exception.
            return "";
        }


        /// <summary>
        ///     多license校验接口
        /// </summary>
        private RespMessage<LicenseDTO> VerificationLicense(PosLicenseVerificationCommand command)
        {
            var servUrl = StaticConfig.Settings.ServiceUrl;

            var path = $"{servUrl}/api/vs/license/verification-multi-license";

            var http = new HttpHelper<LicenseDTO>();
            var resp = http.HTTPJsonPost(path, command, null);
            return resp;
        }
    }
}
