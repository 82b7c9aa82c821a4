/*
 * CashDeclaration storage: the last declaration for a machineId and deadLine, and a query driven
 * by a CashDeclarationQc.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface ICashDeclarationRepository : IBaseRepository<Entity.CashDeclaration>
    {
        Entity.CashDeclaration GetLastCashDeclaration(string machineId, DateTime deadLine);
        IEnumerable<Entity.CashDeclaration> QueryCashDeclaration(CashDeclarationQc cashDeclarationQc);
    }
}
