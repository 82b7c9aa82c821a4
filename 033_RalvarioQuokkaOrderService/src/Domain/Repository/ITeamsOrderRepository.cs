using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    /// <summary>
    /// Repository for team orders, keyed by TeamNo.
    /// </summary>
    public interface ITeamsOrderRepository : IBaseRepository<TeamsOrder>
    {
    }
}
