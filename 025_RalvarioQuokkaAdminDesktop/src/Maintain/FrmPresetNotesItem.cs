/*
 * Edit form for one preset note, built on FrmDataBase with PresetNotesSetupFacade. A second
 * facade, injected by Ninject, supplies the note groups that fill the group combo on load. The
 * note's group is therefore picked from existing groups, not typed. In update mode the BuzId,
 * which has no control on the form, becomes OldEntityKey.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Linq;
using Ninject;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one preset note; the group is picked from the note groups.
    /// </summary>
    public class FrmPresetNotesItem : FrmDataBase<PresetNotesDTO, PresetNotesSetupFacade>
    {
        /// <summary>
        /// Ninject sets this property when the form is resolved through the kernel. On a form made
        /// with plain new it stays null, and FormOnLoad would throw.
        /// </summary>
        [Inject]
        public PresetNoteGroupSetupFacade PresetNoteGroupSetupFacade { get; set; }

        public FrmPresetNotesItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            cmbGroup.DisplayMember = "NoteGroupName1";
            cmbGroup.ValueMember = "NoteGroupCode";
            // ToList is needed because DataSource accepts only an IList or IListSource. The combo
            // shows NoteGroupName1 and gives NoteGroupCode as its value.
            cmbGroup.DataSource = PresetNoteGroupSetupFacade.List().ToList();
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.BuzId.ToString();
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNotes1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtNotes2;
        private System.Windows.Forms.CheckBox chkActive;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNotes1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNotes2 = new System.Windows.Forms.TextBox();
            this.chkActive = new System.Windows.Forms.CheckBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.cmbGroup);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtNotes1);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtNotes2);
            this.panelControl1.Controls.Add(this.chkActive);
            this.panelControl1.Size = new System.Drawing.Size(400, 151);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Note Group:";
            // 
            // cmbGroup
            // 
            this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGroup.Location = new System.Drawing.Point(140, 15);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.Size = new System.Drawing.Size(240, 23);
            this.cmbGroup.TabIndex = 1;
            this.cmbGroup.Tag = "NoteGroupCode";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Notes1:";
            // 
            // txtNotes1
            // 
            this.txtNotes1.Location = new System.Drawing.Point(140, 47);
            this.txtNotes1.Name = "txtNotes1";
            this.txtNotes1.Size = new System.Drawing.Size(240, 23);
            this.txtNotes1.TabIndex = 3;
            this.txtNotes1.Tag = "Notes1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Notes2:";
            // 
            // txtNotes2
            // 
            this.txtNotes2.Location = new System.Drawing.Point(140, 79);
            this.txtNotes2.Name = "txtNotes2";
            this.txtNotes2.Size = new System.Drawing.Size(240, 23);
            this.txtNotes2.TabIndex = 5;
            this.txtNotes2.Tag = "Notes2";
            // 
            // chkActive
            // 
            this.chkActive.Location = new System.Drawing.Point(140, 111);
            this.chkActive.Name = "chkActive";
            this.chkActive.Size = new System.Drawing.Size(240, 24);
            this.chkActive.TabIndex = 6;
            this.chkActive.Tag = "Active";
            this.chkActive.Text = "Active";
            // 
            // FrmPresetNotesItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 208);
            this.Name = "FrmPresetNotesItem";
            this.Text = "Menuitem Note";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
