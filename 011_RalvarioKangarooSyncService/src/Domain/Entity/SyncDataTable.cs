/*
 * Maps a SyncDataTable row keyed by table name, holding optional data-ready and sync-init times
 * and an integer status.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Entity
{
    [TableName("SyncDataTable")]
    public class SyncDataTable : AbstractBaseEntity
    {
        [IdField]
        public string TableName { get; set; }
        public DateTime? DataReadyTime { get; set; }
        public DateTime? SyncInitTime { get; set; }
        public int Status { get; set; }
    }
}
