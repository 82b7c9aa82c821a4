using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// Cash-drawer opening records; only the base service's operations.
    /// </summary>
    public interface IDrawerOpenRecordService : IBaseService<DrawerOpenRecord>
    {
    }
}
