using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for the sync log of config data, one row per config type.
/// </summary>
public interface IConfigSyncLogRepository : IBaseRepository<ConfigSyncLog>
{
    /// <summary>
    /// Writes the cloud update time of one config type.
    /// </summary>
    bool UpdateByConfigType(int configType, long newUpdateTime);

    /// <summary>
    /// Writes the local update time of one config type.
    /// </summary>
    bool UpdateLocalUpdateAtByConfigType(int configType, long localUpdateAt);
}
