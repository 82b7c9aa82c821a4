/*
 * Manages preset note groups together with the notes inside them. The Api methods work with a
 * group DTO whose Items list holds the notes. Reads fill Items from the notes service, ordered by
 * OrderIndex. Writes wrap the group change and the note replacement in one UnitOfWork, and call
 * Complete before the using block disposes it.
 */
using Ninject;
using System.Linq;
using System.Collections.Generic;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Facade
{
    public class PresetNoteGroupSetupFacade : BaseSetupFacade<IPresetNoteGroupService, PresetNoteGroupDTO, PresetNoteGroup>, ISetupFacade<PresetNoteGroupDTO>
    {
        [Inject]
        public IPresetNotesService PresetNotesService { get; set; }

        public PresetNoteGroupDTO GetApi(string entityKey, string parentId = null)
        {
            var presetNoteGroup = base.Get(entityKey, parentId);
            if (presetNoteGroup != null)
            {
                var presetNotes2 = PresetNotesService.ListByParentId(entityKey);
                // Notes are sorted by OrderIndex before mapping, so Items always comes back in
                // display order.
                presetNoteGroup.Items = presetNotes2.OrderBy(x => x.OrderIndex).MapperList<PresetNotes, PresetNoteDTO>().ToList();
            }
            return presetNoteGroup;
        }

        public IEnumerable<PresetNoteGroupSimpleDTO> ListSimpleApi()
        {
            var presetNoteGroups = GetService().ListAll();
            return presetNoteGroups.MapperList<PresetNoteGroup, PresetNoteGroupSimpleDTO>();
        }

        public IEnumerable<PresetNoteGroupDTO> ListApi()
        {
            var presetNoteGroups = base.List();
            if (presetNoteGroups != null)
            {
                // All notes are loaded once and grouped in memory by NoteGroupCode, instead of one
                // query per group.
                var presetNotes = PresetNotesService.ListAll();
                foreach (var presetNoteGroup in presetNoteGroups)
                {
                    var presetNoteGroup2 =
                        presetNotes.Where(x => x.NoteGroupCode == presetNoteGroup.NoteGroupCode).ToList();
                    presetNoteGroup.Items = presetNoteGroup2.OrderBy(x => x.OrderIndex).MapperList<PresetNotes, PresetNoteDTO>().ToList();
                }
            }
            return presetNoteGroups;
        }

        public BooleanResult AddApi(PresetNoteGroupDTO setupDTO)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                var result = base.Add(setupDTO);
                // Notes are written only when the group itself was added.
                if (result.Result)
                {
                    // When no items are supplied, no note update is made for the new group.
                    if (setupDTO.Items != null && setupDTO.Items.Count > 0)
                    {
                        var presetNotes = setupDTO.Items.MapperList<PresetNoteDTO, PresetNotes>();
                        PresetNotesService.UpdateProsetNote(setupDTO.NoteGroupCode, presetNotes);
                    }
                }
                unitOfWork.Complete();
                return result;
            }
        }

        public BooleanResult UpdateApi(PresetNoteGroupDTO setupDTO, string entityKey, string parentId = null)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                var result = base.Update(setupDTO, entityKey);
                // After a successful update, the group's notes are replaced by the supplied Items.
                if (result.Result)
                {
                    var presetNotes = setupDTO.Items.MapperList<PresetNoteDTO, PresetNotes>();
                    PresetNotesService.UpdateProsetNote(setupDTO.NoteGroupCode, presetNotes);
                }
                unitOfWork.Complete();
                return result;
            }
        }

        public BooleanResult DeleteApi(string noteGroupCode)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                var model = base.Get(noteGroupCode);
                if (model != null)
                {
                    // Passing null clears the group's notes before the group row is removed.
                    PresetNotesService.UpdateProsetNote(noteGroupCode, null);
                    GetService().RemoveById(noteGroupCode);
                }
                unitOfWork.Complete();
                // The result is true whether or not a group with that code existed.
                return BooleanResult.Value(true);
            }
        }
    }
}
