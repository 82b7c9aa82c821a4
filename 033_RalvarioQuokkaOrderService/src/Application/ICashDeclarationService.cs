/*
 * Declares CashDeclaration services on IBaseService: fetching the last declaration for a machine
 * up to a deadline, and querying declarations with a CashDeclarationQc filter.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface ICashDeclarationService : IBaseService<CashDeclaration>
    {
        CashDeclaration GetLastCashDeclaration(string machineId, DateTime deadLine);

        IEnumerable<CashDeclaration> QueryCashDeclaration(CashDeclarationQc cashDeclarationQc);
    }
}
