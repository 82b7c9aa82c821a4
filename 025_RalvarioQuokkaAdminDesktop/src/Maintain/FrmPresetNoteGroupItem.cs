/*
 * Edit form for one preset note group, built on FrmDataBase with PresetNoteGroupSetupFacade. It
 * holds a code box and two name boxes, each tagged with a DTO member name. It adds no load step of
 * its own, and SetUIState locks the code when updating.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public class FrmPresetNoteGroupItem : FrmDataBase<PresetNoteGroupDTO, PresetNoteGroupSetupFacade>
    {
        public FrmPresetNoteGroupItem()
        {
            InitializeComponent();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // In update mode the loaded NoteGroupCode is kept as OldEntityKey and the code box
            // turns read-only, so an existing group's key stays fixed.
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.NoteGroupCode;
                this.txtCode.ReadOnly = true;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtName1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtName2;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtName1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtName2 = new System.Windows.Forms.TextBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtCode);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtName1);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtName2);
            this.panelControl1.Size = new System.Drawing.Size(400, 119);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Group Code:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(140, 15);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(240, 23);
            this.txtCode.TabIndex = 1;
            this.txtCode.Tag = "NoteGroupCode";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Group Name1:";
            // 
            // txtName1
            // 
            this.txtName1.Location = new System.Drawing.Point(140, 47);
            this.txtName1.Name = "txtName1";
            this.txtName1.Size = new System.Drawing.Size(240, 23);
            this.txtName1.TabIndex = 3;
            this.txtName1.Tag = "NoteGroupName1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Group Name2:";
            // 
            // txtName2
            // 
            this.txtName2.Location = new System.Drawing.Point(140, 79);
            this.txtName2.Name = "txtName2";
            this.txtName2.Size = new System.Drawing.Size(240, 23);
            this.txtName2.TabIndex = 5;
            this.txtName2.Tag = "NoteGroupName2";
            // 
            // FrmPresetNoteGroupItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 176);
            this.Name = "FrmPresetNoteGroupItem";
            this.Text = "Note Group";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
