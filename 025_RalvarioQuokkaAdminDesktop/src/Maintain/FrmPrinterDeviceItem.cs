/*
 * Edits one printer device record. The printer number box is read-only, and in UPDATE state
 * SetUIState keeps that number as the old key. The model and port combos allow free typing, and
 * the three check boxes and text fields are matched to properties by their Tag values.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one printer slot; slots are numbered 1 to 14 by the list, so the number is not
    /// edited.
    /// </summary>
    public class FrmPrinterDeviceItem : FrmDataBase<PrinterDeviceItemDTO, PrinterDeviceSetupFacade>
    {
        public FrmPrinterDeviceItem()
        {
            InitializeComponent();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                // Only set in UPDATE, after the base state is applied. Printer 3 gives the key
                // "3".
                OldEntityKey = Entity.PrinterNo.ToString();
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPrinterNo;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// DropDown style lets a model value be typed that is not among the two listed items.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbModelType;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Like the model combo, this port combo accepts typed values beyond the eight listed
        /// items.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbPortType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPortSetting;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPrinterName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtTableOrderJobListTitle;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtQuickServiceJobListTitle;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPhoneOrderJobListTitle;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtJobListCopies;
        private System.Windows.Forms.CheckBox chkThermal;
        private System.Windows.Forms.CheckBox chkGoWithMessage;
        private System.Windows.Forms.CheckBox chkSupportGraphic;

        /// <summary>
        /// Adds the 21 controls to the inherited panelControl1 while layout is suspended. Tab
        /// indexes run 0 to 20 from top to bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPrinterNo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbModelType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPortType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPortSetting = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPrinterName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTableOrderJobListTitle = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtQuickServiceJobListTitle = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPhoneOrderJobListTitle = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtJobListCopies = new System.Windows.Forms.TextBox();
            this.chkThermal = new System.Windows.Forms.CheckBox();
            this.chkGoWithMessage = new System.Windows.Forms.CheckBox();
            this.chkSupportGraphic = new System.Windows.Forms.CheckBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtPrinterNo);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.cmbModelType);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.cmbPortType);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.txtPortSetting);
            this.panelControl1.Controls.Add(this.label5);
            this.panelControl1.Controls.Add(this.txtPrinterName);
            this.panelControl1.Controls.Add(this.label6);
            this.panelControl1.Controls.Add(this.txtTableOrderJobListTitle);
            this.panelControl1.Controls.Add(this.label7);
            this.panelControl1.Controls.Add(this.txtQuickServiceJobListTitle);
            this.panelControl1.Controls.Add(this.label8);
            this.panelControl1.Controls.Add(this.txtPhoneOrderJobListTitle);
            this.panelControl1.Controls.Add(this.label9);
            this.panelControl1.Controls.Add(this.txtJobListCopies);
            this.panelControl1.Controls.Add(this.chkThermal);
            this.panelControl1.Controls.Add(this.chkGoWithMessage);
            this.panelControl1.Controls.Add(this.chkSupportGraphic);
            this.panelControl1.Size = new System.Drawing.Size(400, 407);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Printer No.:";
            // 
            // txtPrinterNo
            // 
            this.txtPrinterNo.Location = new System.Drawing.Point(140, 15);
            this.txtPrinterNo.Name = "txtPrinterNo";
            this.txtPrinterNo.ReadOnly = true;
            this.txtPrinterNo.Size = new System.Drawing.Size(240, 23);
            this.txtPrinterNo.TabIndex = 1;
            this.txtPrinterNo.Tag = "PrinterNo";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Model:";
            // 
            // cmbModelType
            // 
            this.cmbModelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbModelType.Location = new System.Drawing.Point(140, 47);
            this.cmbModelType.Name = "cmbModelType";
            this.cmbModelType.Items.AddRange(new object[] {
            "Other",
            "NetLabel"});
            this.cmbModelType.Size = new System.Drawing.Size(240, 23);
            this.cmbModelType.TabIndex = 3;
            this.cmbModelType.Tag = "ModelType";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Port:";
            // 
            // cmbPortType
            // 
            this.cmbPortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbPortType.Location = new System.Drawing.Point(140, 79);
            this.cmbPortType.Name = "cmbPortType";
            this.cmbPortType.Items.AddRange(new object[] {
            "NET",
            "Generic",
            "Generic Docoment(Label)",
            "BUILT-IN",
            "BlUETOOTH",
            "XPrinter_TSPL",
            "HPRT",
            "Zebra"});
            this.cmbPortType.Size = new System.Drawing.Size(240, 23);
            this.cmbPortType.TabIndex = 5;
            this.cmbPortType.Tag = "PortType";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Port Setting:";
            // 
            // txtPortSetting
            // 
            this.txtPortSetting.Location = new System.Drawing.Point(140, 111);
            this.txtPortSetting.Name = "txtPortSetting";
            this.txtPortSetting.Size = new System.Drawing.Size(240, 23);
            this.txtPortSetting.TabIndex = 7;
            this.txtPortSetting.Tag = "PortSetting";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 147);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 15);
            this.label5.TabIndex = 8;
            this.label5.Text = "Printer Name:";
            // 
            // txtPrinterName
            // 
            this.txtPrinterName.Location = new System.Drawing.Point(140, 143);
            this.txtPrinterName.Name = "txtPrinterName";
            this.txtPrinterName.Size = new System.Drawing.Size(240, 23);
            this.txtPrinterName.TabIndex = 9;
            this.txtPrinterName.Tag = "PrinterName";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 179);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 15);
            this.label6.TabIndex = 10;
            this.label6.Text = "Table Order Title:";
            // 
            // txtTableOrderJobListTitle
            // 
            this.txtTableOrderJobListTitle.Location = new System.Drawing.Point(140, 175);
            this.txtTableOrderJobListTitle.Name = "txtTableOrderJobListTitle";
            this.txtTableOrderJobListTitle.Size = new System.Drawing.Size(240, 23);
            this.txtTableOrderJobListTitle.TabIndex = 11;
            this.txtTableOrderJobListTitle.Tag = "TableOrderJobListTitle";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 211);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 15);
            this.label7.TabIndex = 12;
            this.label7.Text = "Quick Service Title:";
            // 
            // txtQuickServiceJobListTitle
            // 
            this.txtQuickServiceJobListTitle.Location = new System.Drawing.Point(140, 207);
            this.txtQuickServiceJobListTitle.Name = "txtQuickServiceJobListTitle";
            this.txtQuickServiceJobListTitle.Size = new System.Drawing.Size(240, 23);
            this.txtQuickServiceJobListTitle.TabIndex = 13;
            this.txtQuickServiceJobListTitle.Tag = "QuickServiceJobListTitle";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 243);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 15);
            this.label8.TabIndex = 14;
            this.label8.Text = "Phone Order Title:";
            // 
            // txtPhoneOrderJobListTitle
            // 
            this.txtPhoneOrderJobListTitle.Location = new System.Drawing.Point(140, 239);
            this.txtPhoneOrderJobListTitle.Name = "txtPhoneOrderJobListTitle";
            this.txtPhoneOrderJobListTitle.Size = new System.Drawing.Size(240, 23);
            this.txtPhoneOrderJobListTitle.TabIndex = 15;
            this.txtPhoneOrderJobListTitle.Tag = "PhoneOrderJobListTitle";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 275);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 15);
            this.label9.TabIndex = 16;
            this.label9.Text = "Job List Copies:";
            // 
            // txtJobListCopies
            // 
            this.txtJobListCopies.Location = new System.Drawing.Point(140, 271);
            this.txtJobListCopies.Name = "txtJobListCopies";
            this.txtJobListCopies.Size = new System.Drawing.Size(240, 23);
            this.txtJobListCopies.TabIndex = 17;
            this.txtJobListCopies.Tag = "JobListCopies";
            // 
            // chkThermal
            // 
            this.chkThermal.Location = new System.Drawing.Point(140, 303);
            this.chkThermal.Name = "chkThermal";
            this.chkThermal.Size = new System.Drawing.Size(240, 24);
            this.chkThermal.TabIndex = 18;
            this.chkThermal.Tag = "Thermal";
            this.chkThermal.Text = "Thermal printer";
            // 
            // chkGoWithMessage
            // 
            this.chkGoWithMessage.Location = new System.Drawing.Point(140, 335);
            this.chkGoWithMessage.Name = "chkGoWithMessage";
            this.chkGoWithMessage.Size = new System.Drawing.Size(240, 24);
            this.chkGoWithMessage.TabIndex = 19;
            this.chkGoWithMessage.Tag = "GoWithMessage";
            this.chkGoWithMessage.Text = "Go with message";
            // 
            // chkSupportGraphic
            // 
            this.chkSupportGraphic.Location = new System.Drawing.Point(140, 367);
            this.chkSupportGraphic.Name = "chkSupportGraphic";
            this.chkSupportGraphic.Size = new System.Drawing.Size(240, 24);
            this.chkSupportGraphic.TabIndex = 20;
            this.chkSupportGraphic.Tag = "SupportGraphic";
            this.chkSupportGraphic.Text = "Support graphic";
            // 
            // FrmPrinterDeviceItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 464);
            this.Name = "FrmPrinterDeviceItem";
            this.Text = "Printer Device";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
