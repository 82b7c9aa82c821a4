/*
 * One changed-row entry, sent in batches by RemoteSyncService.SyncLog; it mirrors SyncTableLog,
 * with IsInitialData as bool instead of Int32, and adds RecordInfo.
 */
using System;

namespace Ralvario.Kangaroo.Sync.Service.Commands
{
    //同步数据记录
    public class SyncDataRecord
    {
        public long SourceLogId { get; set; }
        public string TableName { get; set; }
        public string KeyName { get; set; }
        public string OperateType { get; set; }
        public string TableKeyInfo { get; set; }
        public DateTime OperateAt { get; set; }
        public bool IsInitialData { get; set; }
        public string RecordInfo { get; set; }
    }
}
