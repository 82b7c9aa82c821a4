/*
 * Moves preset note groups between spreadsheet rows and the setup facade, keyed by NoteGroupCode.
 * Rows lacking a usable code make both lookups return null. Otherwise SaveEntity adds or updates
 * the group through the injected facade, depending on isNew. Export lists every group and writes
 * it to a sheet with Npoi.Mapper.
 */
using System.Linq;
using Ninject;
using Npoi.Mapper;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.DataAssistant.Utils;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    public class PresetNoteGroupImporter : AbstractImporter<PresetNoteGroupDTO>
    {

	    /// <summary>
	    /// Set by Ninject property injection, and every facade call here depends on it.
	    /// </summary>
	    [Inject]
        public PresetNoteGroupSetupFacade PresetNoteGroupSetupFacade { get; set; }

        protected override PresetNoteGroupDTO GetExistEntity(dynamic data)
        {
            // A missing, null or whitespace NoteGroupCode yields an empty key, so no facade lookup
            // happens.
            string key = DynamicUtils.IsPropertyExist(data, "NoteGroupCode") && data.NoteGroupCode != null ? data.NoteGroupCode.ToString() : "";
            return string.IsNullOrWhiteSpace(key) ? null : PresetNoteGroupSetupFacade.Get(key);
        }

        protected override PresetNoteGroupDTO GetNewEntity(dynamic data)
        {
            string key = DynamicUtils.IsPropertyExist(data, "NoteGroupCode") && data.NoteGroupCode != null ? data.NoteGroupCode.ToString() : "";
            // The DTO comes back empty, and no row values are copied here.
            return string.IsNullOrWhiteSpace(key) ? null : new PresetNoteGroupDTO();
        }


        protected override BooleanResult SaveEntity(PresetNoteGroupDTO entityDTO, bool isNew)
        {
            BooleanResult rtn;
            if (isNew)
            {
	            rtn = PresetNoteGroupSetupFacade.Add(entityDTO);
            }
            else
            {
	            // The DTO's own NoteGroupCode is passed as the key of the group to update.
	            rtn = PresetNoteGroupSetupFacade.Update(entityDTO, entityDTO.NoteGroupCode);
            }

            return rtn;
        }

        protected override string Validate(PresetNoteGroupDTO entityDTO, int iRow)
        {
            // No checks are made, so every row passes.
            var strValidate = "";

            return strValidate;
        }

        public override int ExportData(string fileName, string sheetName, string attachSheetName = null)
        {
            var data = PresetNoteGroupSetupFacade.List();
            new Npoi.Mapper.Mapper().Save(fileName, data, sheetName, false, true);
            // Returns the number of groups listed for the export.
            return data.Count();
        }

    }
}
