/*
 * Shows preset note groups in the grid of the generic list form, with four columns: code, two
 * names and an Active check box. No ListDataFromStore override appears here, so loading rows is
 * left to the base form.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public partial class FrmPresetNoteGroupList : FrmDataListBase<PresetNoteGroupDTO, PresetNoteGroupSetupFacade, FrmPresetNoteGroupItem>
    {
        public FrmPresetNoteGroupList()
        {
            InitializeComponent();
        }

        #region Override Methods

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            List<GridColumnDef> list = new List<GridColumnDef>();
            list.Add(new GridColumnDef() { Caption = "Group Code", FieldName = "NoteGroupCode" });
            list.Add(new GridColumnDef() { Caption = "Group Name1", FieldName = "NoteGroupName1" });
            list.Add(new GridColumnDef() { Caption = "Group Name2", FieldName = "NoteGroupName2" });
            // Only Active sets ColumnType; the other three keep its default.
            list.Add(new GridColumnDef() { Caption = "Active", FieldName = "Active", ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox });
            return list;
        }

        #endregion
    }
}
