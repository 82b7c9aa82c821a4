using System;
using System.Collections.Generic;

namespace Ralvario.Infrastructure.Platform.Remote.License
{
    /// <summary>
    /// Fetches the licence code of the given products for a machine from the licence server.
    /// </summary>
    public interface ILicenseService
    {
        String GetLicenseInfo(List<string> productCodes, string targetCode, string oldTargetCode = null, String source = null);
    }
}
