using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

/// <summary>
/// Item groups; the shared base service operations are all it needs.
/// </summary>
public interface IItemGroupService : IBaseService<ItemGroup>
{
}
