/*
 * Delegates log listing and removal to ISysLogRepository, so ids returned by ListPids can be
 * passed to RemoveLogs.
 */
using System;
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class SysLogService : ISysLogService
    {
        /// <summary>
        /// Ninject property injection fills this; both methods dereference it, so the service must
        /// come from the kernel.
        /// </summary>
        [Inject]
        public ISysLogRepository SysLogRepository { get; set; }

        public IEnumerable<long> ListPids(DateTime endTime)
        {
            return SysLogRepository.ListPids(endTime);
        }

        public void RemoveLogs(IEnumerable<long> pids)
        {
            SysLogRepository.RemoveLogs(pids);
        }
    }
}
