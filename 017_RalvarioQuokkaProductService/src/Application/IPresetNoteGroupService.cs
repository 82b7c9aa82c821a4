using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Application
{
    /// <summary>
    /// Service contract for preset note groups.
    /// </summary>
    public interface IPresetNoteGroupService : IBaseService<PresetNoteGroup>
    {
    }
}
