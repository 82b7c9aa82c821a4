/*
 * Log cleanup contract outside IBaseRepository. ListPids returns long pids for an end time, and
 * RemoveLogs takes such a sequence of pids, so the two calls chain.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface ISysLogRepository
{
    IEnumerable<long> ListPids(System.DateTime endTime);
    void RemoveLogs(IEnumerable<long> pids);
}
