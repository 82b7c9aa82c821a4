/*
 * Keeps preset notes per note group. UpdateProsetNote replaces a group's whole note list inside
 * one UnitOfWork: it removes the old rows first, then re-adds the given notes with fresh order
 * indexes.
 */
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

public class PresetNotesService : BaseService<PresetNotes, IPresetNotesRepository>, IPresetNotesService
{
    public void UpdateOrderIndex(long buzId, int orderIndex)
    {
        GetRepository().UpdateOrderIndex(buzId, orderIndex);
    }

    public void UpdateProsetNote(string noteGroupCode, IEnumerable<PresetNotes> presetNotes)
    {
        using (var scope = new UnitOfWork())
        {
            //因为预设暂时设计成前端修改完后统一保存，所以在保存时，先删除，然后再添加
            GetRepository().RemoveByParentId(noteGroupCode);
            // A null list leaves the group empty, because the removal above still runs and the
            // scope still completes.
            if(presetNotes != null)
            {
                int i = 0;
                foreach (var presetNote in presetNotes)
                {
                    // Order follows enumeration order. Three notes get OrderIndex 0, 1 and 2,
                    // which overwrites whatever values they carried in.
                    presetNote.OrderIndex= i;
                    presetNote.NoteGroupCode = noteGroupCode;
                    GetRepository().Add(presetNote);
                    i++;
                }
            }

            scope.Complete();
        }
    }
}
