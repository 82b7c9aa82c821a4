using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Product.Service.Domain.Repository
{
    /// <summary>
    /// Repository for preset note groups.
    /// </summary>
    public interface IPresetNoteGroupRepository : IBaseRepository<PresetNoteGroup>
    {
    }
}
