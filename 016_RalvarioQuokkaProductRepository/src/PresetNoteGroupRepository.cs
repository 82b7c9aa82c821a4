/*
 * Declares the columns of a preset note group, a code and four names, for the base repository. All
 * reading and writing behaviour is inherited, since only ListColumns is overridden.
 */
using Dapper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    public class PresetNoteGroupRepository : BaseRepository<PresetNoteGroup>, IPresetNoteGroupRepository
    {
        public override string[] ListColumns()
        {
            return new[]
            {
                "NoteGroupCode",
                "NoteGroupName1",
                "NoteGroupName2",
                "NoteGroupName3",
                "NoteGroupName4"
            };
        }
    }
}
