using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for cash-drawer opening records.
    /// </summary>
    public interface IDrawerOpenRecordRepository : IBaseRepository<DrawerOpenRecord>
    {
    }
}
