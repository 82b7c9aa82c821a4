/*
 * Maps one row describing a change to be synced: the table, key and trigger it came from, the
 * operation and its time, and a status with failure count and message.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// Table Name: SyncTableLog
    /// </summary>
    [TableName("SyncTableLog")]
    public class SyncTableLogDup : AbstractBaseEntity
    {
        [IdField]
        public Int64 Id { get; set; }

        public string TableName { get; set; }
        public string KeyName { get; set; }
        public string TriggerName { get; set; }
        public int SyncStatus { get; set; }
        public string OperateType { get; set; }
        public string TableKeyInfo { get; set; }
        public DateTime OperateAt { get; set; }
        public int IsInitialData { get; set; }
        public int FailCount { get; set; }
        public string Msg { get; set; }
    }
}
