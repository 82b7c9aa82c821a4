using System.Collections.Generic;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Commands;
using Ralvario.Infrastructure.Platform.Remote;
 

namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 远程链接同步服务工具
    /// </summary>
    public interface IRemoteSyncService
    {
        /// <summary>
        /// 同步日志
        /// </summary>
        /// <param name="dataRecordList"></param>
        /// <returns></returns>
        ResponseMessage<string> SyncLog(IList<SyncDataRecord> dataRecordList);
    }
}
