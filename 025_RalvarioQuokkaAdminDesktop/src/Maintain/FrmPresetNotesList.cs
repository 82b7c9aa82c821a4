/*
 * Lists preset-note records in a grid built by the generic list base, with FrmPresetNotesItem as
 * the item form. It defines four columns and re-sorts the loaded rows by group code and then order
 * index. It adds a button that opens the note-group list as a modal dialog and refreshes the grid
 * once that dialog closes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Preset notes for menu items, listed by group; the groups themselves are kept in
    /// FrmPresetNoteGroupList, opened from here.
    /// </summary>
    public class FrmPresetNotesList : FrmDataListBase<PresetNotesDTO, PresetNotesSetupFacade, FrmPresetNotesItem>
    {
        private Button btnNoteGroups;

        public FrmPresetNotesList()
        {
            InitializeComponent();
        }

        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            var list = new List<GridColumnDef>();
            list.Add(new GridColumnDef { Caption = "Group", FieldName = nameof(PresetNotesDTO.NoteGroupCode) });
            list.Add(new GridColumnDef { Caption = "Notes1", FieldName = nameof(PresetNotesDTO.Notes1), MinWidth = 150 });
            list.Add(new GridColumnDef { Caption = "Notes2", FieldName = nameof(PresetNotesDTO.Notes2), MinWidth = 150 });
            // The CheckBox column type shows Active as a tick box instead of text.
            list.Add(new GridColumnDef { Caption = "Active", FieldName = nameof(PresetNotesDTO.Active), ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox });
            return list;
        }

        public override IEnumerable<PresetNotesDTO> ListDataFromStore()
        {
            // Sorts in memory after the base load. ToList fixes the order for the grid; for
            // example, rows (B,1),(A,2),(A,1) become (A,1),(A,2),(B,1).
            return base.ListDataFromStore().OrderBy(x => x.NoteGroupCode).ThenBy(x => x.OrderIndex).ToList();
        }

        private void btnNoteGroups_Click(object sender, System.EventArgs e)
        {
            StaticUtility.Kernel.Get<FrmPresetNoteGroupList>().ShowDialog();
            // ShowDialog blocks until the group dialog closes, so the refresh runs only after any
            // group edits are done.
            RefreshOperation();
        }

        /// <summary>
        /// Puts the button into the inherited panelControl3 at child index 0, the front of that
        /// panel's z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnNoteGroups = new Button();
            this.SuspendLayout();
            this.panelControl3.Controls.Add(this.btnNoteGroups);
            this.panelControl3.Controls.SetChildIndex(this.btnNoteGroups, 0);
            this.btnNoteGroups.Location = new Point(423, 12);
            this.btnNoteGroups.Name = "btnNoteGroups";
            this.btnNoteGroups.Size = new Size(98, 38);
            this.btnNoteGroups.TabIndex = 2;
            this.btnNoteGroups.Text = "Note Groups";
            this.btnNoteGroups.Click += new System.EventHandler(this.btnNoteGroups_Click);
            this.panelControl1.Size = new Size(700, 348);
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(700, 428);
            this.Name = "FrmPresetNotesList";
            this.Text = "Menuitem Notes Setup";
            this.ResumeLayout(false);
        }
    }
}
