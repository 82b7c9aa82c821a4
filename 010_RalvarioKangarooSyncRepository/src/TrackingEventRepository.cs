using Dapper;
using System;
using System.Data;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository
{
    /// <summary>
    /// Reads and writes rows of the trackingevent table created by UpgradeRepository.
    /// </summary>
    public class TrackingEventRepository : BaseRepository<TrackingEvent>, ITrackingEventRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId", "ResourceBuzId", "EventType", "TrackingResult", "EventStatus", "CreateAt" };
        }

        /// <summary>
        /// 清除追数据: deletes the events created before endTime.
        /// </summary>
        public void ClearTrackingData(DateTime endTime)
        {
            using (IDbConnection conn = GetDbConnection())
            {
                conn.Execute(String.Format("DELETE FROM {0} WHERE CreateAt<@EndTime {1}", GetTableName(), GetMerSqlCon()), new { EndTime = endTime });
            }
        }
    }
}
