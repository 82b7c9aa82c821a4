/*
 * Drawer editor that fills its two combo lists before the base binding runs, so the loaded
 * ConnectToNo and PinModel values find matching items. On update it records the drawer number as
 * loaded, before any edit, so the save is sent under the old number.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Linq;
using Ralvario.Quokka.Admin.Facade.Assembler;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one cash drawer; a renamed drawer number is carried over to printers and terminals by
    /// the facade.
    /// </summary>
    public class FrmDrawerDeviceItem : FrmDataBase<DrawerDeviceDTO, DrawerDeviceSetupFacade>
    {
        public FrmDrawerDeviceItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            // ConnectToNo stores the printer entry's Index, not its displayed Text.
            cmbConnectToNo.DisplayMember = "Text";
            cmbConnectToNo.ValueMember = "Index";
            cmbConnectToNo.DataSource = PrinterAssembler.ComboPrinterList().ToArray();
            cmbPinModel.DisplayMember = "Text";
            cmbPinModel.ValueMember = "Value";
            // The list shows a pin label for each of the two enum values, and PinModel stores the
            // enum itself.
            cmbPinModel.DataSource = new[]
            {
                new { Value = DrawerDevice.PinModelEnum.CASH_DRAWER_1, Text = "Pin 2" },
                new { Value = DrawerDevice.PinModelEnum.CASH_DRAWER_2, Text = "Pin 5" }
            };
            // Called last, because the base call binds the controls and the lists must already be
            // filled.
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // NEW goes through Add, which needs no old key.
            if (OpState == OpState.UPDATE)
            {
                // SetUIState runs before the user can type, so this is the stored number even if
                // txtDrawerNo is changed later.
                OldEntityKey = Entity.DrawerNo;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDrawerNo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbConnectToNo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbPinModel;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.CheckBox chkCheckStatus;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtDrawerNo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbConnectToNo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbPinModel = new System.Windows.Forms.ComboBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.chkCheckStatus = new System.Windows.Forms.CheckBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtDrawerNo);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtDescription);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.cmbConnectToNo);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.cmbPinModel);
            this.panelControl1.Controls.Add(this.chkEnabled);
            this.panelControl1.Controls.Add(this.chkCheckStatus);
            this.panelControl1.Size = new System.Drawing.Size(400, 215);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Drawer No.:";
            // 
            // txtDrawerNo
            // 
            this.txtDrawerNo.Location = new System.Drawing.Point(140, 15);
            this.txtDrawerNo.Name = "txtDrawerNo";
            this.txtDrawerNo.Size = new System.Drawing.Size(240, 23);
            this.txtDrawerNo.TabIndex = 1;
            this.txtDrawerNo.Tag = "DrawerNo";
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
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Connect to:";
            // 
            // cmbConnectToNo
            // 
            this.cmbConnectToNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnectToNo.Location = new System.Drawing.Point(140, 79);
            this.cmbConnectToNo.Name = "cmbConnectToNo";
            this.cmbConnectToNo.Size = new System.Drawing.Size(240, 23);
            this.cmbConnectToNo.TabIndex = 5;
            this.cmbConnectToNo.Tag = "ConnectToNo";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Pin Mode:";
            // 
            // cmbPinModel
            // 
            this.cmbPinModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPinModel.Location = new System.Drawing.Point(140, 111);
            this.cmbPinModel.Name = "cmbPinModel";
            this.cmbPinModel.Size = new System.Drawing.Size(240, 23);
            this.cmbPinModel.TabIndex = 7;
            this.cmbPinModel.Tag = "PinModel";
            // 
            // chkEnabled
            // 
            this.chkEnabled.Location = new System.Drawing.Point(140, 143);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(240, 24);
            this.chkEnabled.TabIndex = 8;
            this.chkEnabled.Tag = "Enabled";
            this.chkEnabled.Text = "Enabled";
            // 
            // chkCheckStatus
            // 
            this.chkCheckStatus.Location = new System.Drawing.Point(140, 175);
            this.chkCheckStatus.Name = "chkCheckStatus";
            this.chkCheckStatus.Size = new System.Drawing.Size(240, 24);
            this.chkCheckStatus.TabIndex = 9;
            this.chkCheckStatus.Tag = "CheckStatus";
            this.chkCheckStatus.Text = "Check drawer status";
            // 
            // FrmDrawerDeviceItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 272);
            this.Name = "FrmDrawerDeviceItem";
            this.Text = "Cash Drawer";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
