/*
 * Adds only a group-name text box, bound through its Tag, to the base dialog. On update it records
 * the loaded GroupName before editing, so the facade can find the record after a rename.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one item group; a rename is passed on to the menu items by the facade.
    /// </summary>
    public class FrmItemGroupItem : FrmDataBase<ItemGroupDTO, ItemGroupSetupFacade>
    {
        public FrmItemGroupItem()
        {
            InitializeComponent();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // NEW saves through Add, so no old name is needed.
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.GroupName;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtGroupName;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtGroupName);
            this.panelControl1.Size = new System.Drawing.Size(400, 100);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Group Name:";
            // 
            // txtGroupName
            // 
            this.txtGroupName.Location = new System.Drawing.Point(140, 15);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(240, 23);
            this.txtGroupName.TabIndex = 1;
            this.txtGroupName.Tag = "GroupName";
            // 
            // FrmItemGroupItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 157);
            this.Name = "FrmItemGroupItem";
            this.Text = "Item Group";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
