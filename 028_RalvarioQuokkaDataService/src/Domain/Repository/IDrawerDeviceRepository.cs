using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

/// <summary>
/// Repository for cash drawers; the shared base operations are all it needs.
/// </summary>
public interface IDrawerDeviceRepository : IBaseRepository<DrawerDevice>
{
}
