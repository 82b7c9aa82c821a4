using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// Cash drawers; the shared base service operations are all it needs.
/// </summary>
public interface IDrawerDeviceService : IBaseService<DrawerDevice>
{
}
