using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    /// <summary>
    /// Setup facade for single preset notes, with grouping, duplicate checking on update and
    /// ordering.
    /// </summary>
    public class PresetNotesSetupFacade : BaseSetupFacade<IPresetNotesService, PresetNotesDTO, PresetNotes>, ISetupFacade<PresetNotesDTO>
    {
        public IEnumerable<PresetNotesDTO> ListByGroup(string noteGroupNode)
        {
            var presetNotess = GetService().ListByParentId(noteGroupNode);
            return presetNotess.MapperList<PresetNotes, PresetNotesDTO>();
        }

        /// <summary>
        /// A note is stored under its group; a caller that names the note by BuzId alone is served
        /// under the group the note is stored in ("" when no note has that BuzId).
        /// </summary>
        private string GroupOf(string buzId)
        {
            return GetService().ListAll().FirstOrDefault(x => x.BuzId.ToString() == buzId)?.NoteGroupCode ?? "";
        }

        public override PresetNotesDTO Get(string entityKey, string parentId = null)
        {
            return base.Get(entityKey, parentId ?? GroupOf(entityKey));
        }

        public override BooleanResult Delete(string entityKey, string parentId = null)
        {
            return base.Delete(entityKey, parentId ?? GroupOf(entityKey));
        }

        public override BooleanResult Update(PresetNotesDTO setupDTO, string entityKey, string parentId = null)
        {
            var list = GetService().ListByParentId(setupDTO.NoteGroupCode);
            // Rejects the update when another note in the same group, identified by a different
            // BuzId, already has the same Notes1 or the same non-empty Notes2.
            if (list.Any(x => x.BuzId.ToString() != entityKey && (x.Notes1 == setupDTO.Notes1 || (!string.IsNullOrEmpty(setupDTO.Notes2) && x.Notes2 == setupDTO.Notes2))))
            {
                throw new MessageException("The note has exist.");
            }
            return base.Update(setupDTO, entityKey, parentId ?? GroupOf(entityKey));
        }

        public void RefreshArrange(IEnumerable<ArrangeItemDTO> items)
        {
            var service = GetService();
            foreach (var item in items)
            {
                // KeyCode must parse as a long; a non-numeric key throws and stops the loop
                // part-way, keeping earlier updates.
                service.UpdateOrderIndex(long.Parse(item.KeyCode), item.OrderIndex);
            }
        }
    }
}
