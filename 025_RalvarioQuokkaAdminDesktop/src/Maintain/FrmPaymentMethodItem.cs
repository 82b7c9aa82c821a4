/*
 * Edit form for one payment method DTO, built on FrmDataBase with PaymentMethodSetupFacade. On
 * load it fills the link-device drop-down from PaymentMethodDTO.LinkToDeviceList and then runs the
 * base load. In update mode, SetUIState keeps the existing Code and locks its box. The designer
 * section lays out three text boxes, the combo and six check boxes, each tagged with a DTO member
 * name.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public class FrmPaymentMethodItem : FrmDataBase<PaymentMethodDTO, PaymentMethodSetupFacade>
    {
        public FrmPaymentMethodItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            // The combo shows each item's Text and gives its Value as SelectedValue. Both members
            // are set before DataSource, so the binding uses them from the start.
            cmbLinkToDevice.DisplayMember = "Text";
            cmbLinkToDevice.ValueMember = "Value";
            cmbLinkToDevice.DataSource = PaymentMethodDTO.LinkToDeviceList();
            // The base load is called last, so the list already holds its items when the base code
            // runs.
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            // In update mode the loaded Code is kept as OldEntityKey and the code box becomes
            // read-only, so an existing row's key can't be typed over.
            if (OpState == OpState.UPDATE)
            {
                OldEntityKey = Entity.Code;
                this.txtCode.ReadOnly = true;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPayment;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSurchargeRate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbLinkToDevice;
        private System.Windows.Forms.CheckBox chkShowOnList;
        private System.Windows.Forms.CheckBox chkEFTPOSPayment;
        private System.Windows.Forms.CheckBox chkCounterPayment;
        private System.Windows.Forms.CheckBox chkSupportSelfPad;
        private System.Windows.Forms.CheckBox chkSupportCasher;
        private System.Windows.Forms.CheckBox chkSupportOrderingTerminal;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPayment = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSurchargeRate = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbLinkToDevice = new System.Windows.Forms.ComboBox();
            this.chkShowOnList = new System.Windows.Forms.CheckBox();
            this.chkEFTPOSPayment = new System.Windows.Forms.CheckBox();
            this.chkCounterPayment = new System.Windows.Forms.CheckBox();
            this.chkSupportSelfPad = new System.Windows.Forms.CheckBox();
            this.chkSupportCasher = new System.Windows.Forms.CheckBox();
            this.chkSupportOrderingTerminal = new System.Windows.Forms.CheckBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtCode);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtPayment);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.txtSurchargeRate);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.cmbLinkToDevice);
            this.panelControl1.Controls.Add(this.chkShowOnList);
            this.panelControl1.Controls.Add(this.chkEFTPOSPayment);
            this.panelControl1.Controls.Add(this.chkCounterPayment);
            this.panelControl1.Controls.Add(this.chkSupportSelfPad);
            this.panelControl1.Controls.Add(this.chkSupportCasher);
            this.panelControl1.Controls.Add(this.chkSupportOrderingTerminal);
            this.panelControl1.Size = new System.Drawing.Size(400, 343);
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
            this.label2.Text = "Payment:";
            // 
            // txtPayment
            // 
            this.txtPayment.Location = new System.Drawing.Point(140, 47);
            this.txtPayment.Name = "txtPayment";
            this.txtPayment.Size = new System.Drawing.Size(240, 23);
            this.txtPayment.TabIndex = 3;
            this.txtPayment.Tag = "Payment";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Surcharge Rate(%):";
            // 
            // txtSurchargeRate
            // 
            this.txtSurchargeRate.Location = new System.Drawing.Point(140, 79);
            this.txtSurchargeRate.Name = "txtSurchargeRate";
            this.txtSurchargeRate.Size = new System.Drawing.Size(240, 23);
            this.txtSurchargeRate.TabIndex = 5;
            this.txtSurchargeRate.Tag = "SurchargeRate";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Link Device:";
            // 
            // cmbLinkToDevice
            // 
            this.cmbLinkToDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLinkToDevice.Location = new System.Drawing.Point(140, 111);
            this.cmbLinkToDevice.Name = "cmbLinkToDevice";
            this.cmbLinkToDevice.Size = new System.Drawing.Size(240, 23);
            this.cmbLinkToDevice.TabIndex = 7;
            this.cmbLinkToDevice.Tag = "LinkToDevice";
            // 
            // chkShowOnList
            // 
            this.chkShowOnList.Location = new System.Drawing.Point(140, 143);
            this.chkShowOnList.Name = "chkShowOnList";
            this.chkShowOnList.Size = new System.Drawing.Size(240, 24);
            this.chkShowOnList.TabIndex = 8;
            this.chkShowOnList.Tag = "ShowOnList";
            this.chkShowOnList.Text = "Show on panel";
            // 
            // chkEFTPOSPayment
            // 
            this.chkEFTPOSPayment.Location = new System.Drawing.Point(140, 175);
            this.chkEFTPOSPayment.Name = "chkEFTPOSPayment";
            this.chkEFTPOSPayment.Size = new System.Drawing.Size(240, 24);
            this.chkEFTPOSPayment.TabIndex = 9;
            this.chkEFTPOSPayment.Tag = "EFTPOSPayment";
            this.chkEFTPOSPayment.Text = "EFTPOS payment";
            // 
            // chkCounterPayment
            // 
            this.chkCounterPayment.Location = new System.Drawing.Point(140, 207);
            this.chkCounterPayment.Name = "chkCounterPayment";
            this.chkCounterPayment.Size = new System.Drawing.Size(240, 24);
            this.chkCounterPayment.TabIndex = 10;
            this.chkCounterPayment.Tag = "CounterPayment";
            this.chkCounterPayment.Text = "Counter payment";
            // 
            // chkSupportSelfPad
            // 
            this.chkSupportSelfPad.Location = new System.Drawing.Point(140, 239);
            this.chkSupportSelfPad.Name = "chkSupportSelfPad";
            this.chkSupportSelfPad.Size = new System.Drawing.Size(240, 24);
            this.chkSupportSelfPad.TabIndex = 11;
            this.chkSupportSelfPad.Tag = "SupportSelfPad";
            this.chkSupportSelfPad.Text = "Support self service";
            // 
            // chkSupportCasher
            // 
            this.chkSupportCasher.Location = new System.Drawing.Point(140, 271);
            this.chkSupportCasher.Name = "chkSupportCasher";
            this.chkSupportCasher.Size = new System.Drawing.Size(240, 24);
            this.chkSupportCasher.TabIndex = 12;
            this.chkSupportCasher.Tag = "SupportCasher";
            this.chkSupportCasher.Text = "Support cashier";
            // 
            // chkSupportOrderingTerminal
            // 
            this.chkSupportOrderingTerminal.Location = new System.Drawing.Point(140, 303);
            this.chkSupportOrderingTerminal.Name = "chkSupportOrderingTerminal";
            this.chkSupportOrderingTerminal.Size = new System.Drawing.Size(240, 24);
            this.chkSupportOrderingTerminal.TabIndex = 13;
            this.chkSupportOrderingTerminal.Tag = "SupportOrderingTerminal";
            this.chkSupportOrderingTerminal.Text = "Support ordering terminal";
            // 
            // FrmPaymentMethodItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 400);
            this.Name = "FrmPaymentMethodItem";
            this.Text = "Payment Method";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
