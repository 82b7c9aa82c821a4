/*
 * Extends IBaseRepository for PresetNotes with a listing by note group code and a write that sets
 * one note's order index by buzId.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IPresetNotesRepository : IBaseRepository<PresetNotes>
{
    IEnumerable<PresetNotes> ListByGroup(string noteGroupCode);
    void UpdateOrderIndex(long buzId, int orderIndex);
}
