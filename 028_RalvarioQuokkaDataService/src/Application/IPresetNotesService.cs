/*
 * Declares preset-note operations: setting one note's order index by business id, and saving a set
 * of notes under a note group code.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public   interface IPresetNotesService : IBaseService<PresetNotes>
{
    void UpdateOrderIndex(long buzId, int orderIndex);

    void UpdateProsetNote(string noteGroupCode, IEnumerable<PresetNotes> presetNotes);
}
