/*
 * Extends IBaseRepository for MenuSyncLog with one query that filters log entries by a
 * next-version string and a step string.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IMenuSyncLogRepository : IBaseRepository<MenuSyncLog>
{
    IEnumerable<MenuSyncLog> queryLog(string nextVersion, string msgStep);
}
