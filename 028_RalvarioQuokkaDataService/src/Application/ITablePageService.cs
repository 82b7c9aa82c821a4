/*
 * Declares table-page operations: the base TablePage operations plus an initial-data check.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public    interface ITablePageService : IBaseService<TablePage>
{
    bool CheckInitialData();
}
