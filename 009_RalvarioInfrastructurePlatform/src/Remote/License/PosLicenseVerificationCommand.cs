/*
 * Request body that LicenseService posts to the multi-license endpoint, holding merchant, branch,
 * new and old machine codes, source and the product list.
 */
using System.Collections.Generic;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    public class PosLicenseVerificationCommand
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string targetCode { get; set; }
        public string oldTargetCode { get; set; }
        public string source { get; set; }
        public List<LicenseProductCommand> productList { get; set; }
    }
}
