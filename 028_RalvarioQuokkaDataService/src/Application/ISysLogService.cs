/*
 * Declares log cleanup as two calls: first list log pids by an end time, then remove those pids.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application
{
    public interface ISysLogService
    {
        IEnumerable<long> ListPids(DateTime endTime);

        void RemoveLogs(IEnumerable<long> pids);
    }
}
