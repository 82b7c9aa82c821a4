using System;
using System.Collections.Generic;

namespace Ralvario.Infrastructure.Platform.Remote
{
    /// <summary>
    /// Calls to the monitor server: connection check, app versions of the branch and version report.
    /// </summary>
    public interface IHeartBeatService
    {
        bool CheckConnection();

        IList<ApplicationData> HearBeat(string merchantId, string branchId);

        String ChangeVersion(string clientName, int clientVersion);
    }
}
