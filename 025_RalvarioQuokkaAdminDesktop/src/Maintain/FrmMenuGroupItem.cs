/*
 * Edits one menu group: a code, a description and four channel flags, with each control's Tag
 * naming the entity property it shows. Loading and saving are left to the base form. Only update
 * mode is customized: the code becomes the old key and its textbox is locked.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public class FrmMenuGroupItem : FrmDataBase<MenuGroupDTO, MenuGroupSetupFacade>
    {
        public FrmMenuGroupItem()
        {
            InitializeComponent();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                // The stored code is kept as the old key, and the textbox turns read-only so the
                // key cannot change during an edit.
                OldEntityKey = Entity.Code;
                this.txtCode.ReadOnly = true;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.CheckBox chkApplyToRalvarioTO;
        private System.Windows.Forms.CheckBox chkApplyToKiosk;
        private System.Windows.Forms.CheckBox chkApplyToOnline;
        private System.Windows.Forms.CheckBox chkApplyToQRCode;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.chkApplyToRalvarioTO = new System.Windows.Forms.CheckBox();
            this.chkApplyToKiosk = new System.Windows.Forms.CheckBox();
            this.chkApplyToOnline = new System.Windows.Forms.CheckBox();
            this.chkApplyToQRCode = new System.Windows.Forms.CheckBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtCode);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtDescription);
            this.panelControl1.Controls.Add(this.chkApplyToRalvarioTO);
            this.panelControl1.Controls.Add(this.chkApplyToKiosk);
            this.panelControl1.Controls.Add(this.chkApplyToOnline);
            this.panelControl1.Controls.Add(this.chkApplyToQRCode);
            this.panelControl1.Size = new System.Drawing.Size(400, 215);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Code:";
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(140, 15);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(240, 23);
            this.txtCode.TabIndex = 1;
            this.txtCode.Tag = "Code";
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
            // chkApplyToRalvarioTO
            // 
            this.chkApplyToRalvarioTO.Location = new System.Drawing.Point(140, 79);
            this.chkApplyToRalvarioTO.Name = "chkApplyToRalvarioTO";
            this.chkApplyToRalvarioTO.Size = new System.Drawing.Size(240, 24);
            this.chkApplyToRalvarioTO.TabIndex = 4;
            this.chkApplyToRalvarioTO.Tag = "ApplyToRalvarioTO";
            this.chkApplyToRalvarioTO.Text = "Apply to ordering terminal";
            // 
            // chkApplyToKiosk
            // 
            this.chkApplyToKiosk.Location = new System.Drawing.Point(140, 111);
            this.chkApplyToKiosk.Name = "chkApplyToKiosk";
            this.chkApplyToKiosk.Size = new System.Drawing.Size(240, 24);
            this.chkApplyToKiosk.TabIndex = 5;
            this.chkApplyToKiosk.Tag = "ApplyToKiosk";
            this.chkApplyToKiosk.Text = "Apply to kiosk";
            // 
            // chkApplyToOnline
            // 
            this.chkApplyToOnline.Location = new System.Drawing.Point(140, 143);
            this.chkApplyToOnline.Name = "chkApplyToOnline";
            this.chkApplyToOnline.Size = new System.Drawing.Size(240, 24);
            this.chkApplyToOnline.TabIndex = 6;
            this.chkApplyToOnline.Tag = "ApplyToOnline";
            this.chkApplyToOnline.Text = "Apply to online order";
            // 
            // chkApplyToQRCode
            // 
            this.chkApplyToQRCode.Location = new System.Drawing.Point(140, 175);
            this.chkApplyToQRCode.Name = "chkApplyToQRCode";
            this.chkApplyToQRCode.Size = new System.Drawing.Size(240, 24);
            this.chkApplyToQRCode.TabIndex = 7;
            this.chkApplyToQRCode.Tag = "ApplyToQRCode";
            this.chkApplyToQRCode.Text = "Apply to QR code order";
            // 
            // FrmMenuGroupItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 272);
            this.Name = "FrmMenuGroupItem";
            this.Text = "Menu Group";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
