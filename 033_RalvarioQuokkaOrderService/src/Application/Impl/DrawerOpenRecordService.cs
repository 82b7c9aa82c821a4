/*
 * Declares a drawer-open record service with no members of its own. All of its behaviour comes
 * from the generic base service over DrawerOpenRecord.
 */
using Microsoft.Extensions.Logging;
using Ninject;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class DrawerOpenRecordService : Ralvario.Infrastructure.Common.DDD.BaseService<DrawerOpenRecord, IDrawerOpenRecordRepository>, IDrawerOpenRecordService
    {
    }
}
