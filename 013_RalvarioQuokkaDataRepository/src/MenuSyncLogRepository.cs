/*
 * Keeps a log of menu sync steps per menu version. Callers can read the entries for one version
 * and one operation step.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class MenuSyncLogRepository : BaseRepository<MenuSyncLog>, IMenuSyncLogRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                "PId",
                "MenuVersion",
                "OperationStep",
                "Message",
                "CreatedAt",
                "State",
                "ReleatedId"

            };
        }

        public IEnumerable<MenuSyncLog> queryLog(string nextVersion, string msgStep)
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // Both conditions must hold, so entries for the version at other steps, or for the
                // step in other versions, are excluded. Dapper buffers the rows before the
                // connection closes, and an empty sequence is returned when nothing matches.
                string sQuery = string.Format("select {0} from {1} where {2} =@MenuVersion and {3} =@OperationStep "
                    , GetColumns(), GetTableName(), nameof(MenuSyncLog.MenuVersion), nameof(MenuSyncLog.OperationStep));
                return db.Query<MenuSyncLog>(sQuery, new { @MenuVersion = nextVersion, @OperationStep = msgStep });
            }

        }

    }
}
