/*
 * Pairs a table name with a sequence of TrackingSync rows.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.DataSync.Service.Domain.Entity
{
    public class TableTrackingSync
    {
        public string TableName { get; set; }

        public IEnumerable<TrackingSync> SyncList { get; set; }
    }
}
