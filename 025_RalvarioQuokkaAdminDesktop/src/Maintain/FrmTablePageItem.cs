/*
 * Edits the number and description of one table page on the shared FrmDataBase form, working
 * through TablePageSetupFacade; its only logic of its own keeps the page number as it was when an
 * update starts.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one table page; a new page number is carried over to its tables by the facade.
    /// </summary>
    public class FrmTablePageItem : FrmDataBase<TablePageDTO, TablePageSetupFacade>
    {
        public FrmTablePageItem()
        {
            InitializeComponent();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // On update the loaded page number is kept as a string in OldEntityKey before the user
            // can edit it, so the old number is still known when a changed one is saved; the
            // number box stays editable here.
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.PageNo.ToString();
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPageNo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPageNo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtPageNo);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtDescription);
            this.panelControl1.Size = new System.Drawing.Size(400, 100);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Page No.:";
            // 
            // txtPageNo
            // 
            this.txtPageNo.Location = new System.Drawing.Point(140, 15);
            this.txtPageNo.Name = "txtPageNo";
            this.txtPageNo.Size = new System.Drawing.Size(240, 23);
            this.txtPageNo.TabIndex = 1;
            this.txtPageNo.Tag = "PageNo";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(140, 47);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(240, 23);
            this.txtDescription.TabIndex = 3;
            this.txtDescription.Tag = "Description";
            // 
            // FrmTablePageItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 157);
            this.Name = "FrmTablePageItem";
            this.Text = "Table Page";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
