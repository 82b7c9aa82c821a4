/*
 * Entity stored in the trackingsource table that logs one data operation: which table and row
 * changed, how and when, plus its sync status, sync time, failure count and last failure message.
 */
using Ralvario.Infrastructure.Common.Helper;
using System;

namespace Ralvario.Infrastructure.Common.DDD
{
    [TableName("trackingsource")]
    public class TrackingSource:AbstractBuzIdEntity
    {
        public string TableName { get; set; }
        public string TableId { get; set; }

        public string TableParentId { get; set; }

        public string DataId { get; set; }

        public string DataParentId { get; set; }

        public DataOperateType OperateType { get; set; }

        [OrderByField]
        public DateTime OperateAt { get; set; }

        public bool SyncStatus { get; set; }

        public DateTime? SyncAt { get; set; }

        public int FailCount { get; set; }

        public string FailMessage { get; set;}
    }
}
