/*
 * Provides cash declaration queries on top of the generic base service. Each method forwards
 * either a machine id with a cut-off time or a query-criteria object to the repository from
 * GetRepository.
 */
using Microsoft.Extensions.Logging;
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class CashDeclarationService : Ralvario.Infrastructure.Common.DDD.BaseService<CashDeclaration, ICashDeclarationRepository>, ICashDeclarationService
    {
        /// <summary>
        /// 获取最近一个的Cash Declaration
        /// </summary>
        /// <param name="machineId"></param>
        /// <param name="deadLine">截至时间</param>
        public CashDeclaration GetLastCashDeclaration(string machineId, DateTime deadLine)
        {
            // The repository decides which declaration counts as the most recent one and how the
            // deadline bounds it; this method adds no checks.
            return GetRepository().GetLastCashDeclaration(machineId, deadLine);
        }
        public IEnumerable<CashDeclaration> QueryCashDeclaration(CashDeclarationQc cashDeclarationQc)
        {
            return GetRepository().QueryCashDeclaration(cashDeclarationQc);
        }
    }
}
