/*
 * Records sync timestamps per configuration type, with each type stored under an id equal to its
 * number. Each of the two methods changes one timestamp column of that row through
 * UpdatePartialById.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class ConfigSyncLogRepository : BaseRepository<ConfigSyncLog>, IConfigSyncLogRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
               "LastUpdatedAt" ,
               "ConfigType",
               "LocalUpdatedAt"               
            };
        }


        public bool UpdateByConfigType(int configType,long newUpdateTime)
        {
            // The int type becomes the string id, e.g. 3 becomes "3". Only LastUpdatedAt is
            // written, and the bool from the base call is passed back.
            return base.UpdatePartialById(configType.ToString(), new string[] { "LastUpdatedAt" }, new { LastUpdatedAt = newUpdateTime });


        }

        public bool UpdateLocalUpdateAtByConfigType(int configType, long localUpdateAt)
        {
            return base.UpdatePartialById(configType.ToString(), new string[] { "LocalUpdatedAt" }, new { LocalUpdatedAt = localUpdateAt });
        }
    }
}
