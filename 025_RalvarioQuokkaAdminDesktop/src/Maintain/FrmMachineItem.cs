/*
 * Edits one terminal record. On load it fills the type, printer and drawer pickers, then builds a
 * checklist of table pages and ticks the pages already linked to the terminal. On save the ticked
 * pages replace the terminal's link list before the base save runs, so the stored links always
 * match the checklist. In update mode the terminal ID becomes the old key and is locked against
 * edits. The two facades are injected as properties, so they are set only after the constructor
 * has run.
 */
using System;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Assembler;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    /// <summary>
    /// Edits one terminal: its printers, drawer and the table pages it shows.
    /// </summary>
    public class FrmMachineItem : FrmDataBase<MachineDTO, MachineSetupFacade>
    {
        /// <summary>
        /// Filled by Ninject property injection, which happens after construction, so this is
        /// usable from FormOnLoad but not in the constructor.
        /// </summary>
        [Inject]
        public TablePageSetupFacade TablePageSetupFacade { get; set; }

        [Inject]
        public DrawerDeviceSetupFacade DrawerDeviceSetupFacade { get; set; }

        public FrmMachineItem()
        {
            InitializeComponent();
        }

        public override void FormOnLoad()
        {
            // Only a new record is stamped with a creation time. An edited record keeps its stored
            // value.
            if (OpState == OpState.NEW)
            {
                Entity.CreateAt = DateUtils.LocalTime;
            }
            cmbMachineType.DisplayMember = "Text";
            cmbMachineType.ValueMember = "Value";
            // Lists every MachineTypeEnum value, shown by its enum name, with the enum value
            // itself as the selected value.
            cmbMachineType.DataSource = Enum.GetValues(typeof(MachineTypeEnum)).Cast<MachineTypeEnum>()
                .Select(x => new { Value = x, Text = x.ToString() }).ToList();
            // Each printer box gets its own copy, so picking one does not move the others.
            foreach (var cmb in new[] { cmbDefaultPrinter, cmbDefaultCheckListPrinter, cmbFixedJobListPrinter })
            {
                cmb.DisplayMember = "Text";
                // The selected value is each printer entry's Index, not its text.
                cmb.ValueMember = "Index";
                cmb.DataSource = PrinterAssembler.ComboPrinterList().ToArray();
            }
            // A drawer with no description is captioned by its drawer number instead.
            var drawers = DrawerDeviceSetupFacade.List().Select(x => new ComboBoxData { Value = x.DrawerNo, Text = x.Description ?? x.DrawerNo }).ToList();
            // A blank first entry with an empty-string value lets the user pick no drawer.
            drawers.Insert(0, new ComboBoxData { Value = "", Text = "" });
            cmbDefaultDrawerNo.DisplayMember = "Text";
            cmbDefaultDrawerNo.ValueMember = "Value";
            cmbDefaultDrawerNo.DataSource = drawers;
            // A null link list counts as empty, so no page starts checked.
            var linked = (Entity.LinkTableGroupList ?? new System.Collections.Generic.List<MachineLinkTableGroupDTO>()).Select(x => x.TablePageNo).ToList();
            clbTablePages.DisplayMember = "Description";
            foreach (var page in TablePageSetupFacade.List().OrderBy(x => x.PageNo))
            {
                // Pages appear in PageNo order. Each page is checked when its PageNo is among the
                // linked numbers, e.g. links to pages 2 and 5 tick just those two rows.
                clbTablePages.Items.Add(page, linked.Contains(page.PageNo));
            }
            // The base load runs only after every picker and the checklist have been filled.
            base.FormOnLoad();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            if (OpState == OpState.UPDATE)
            {
                // Keeps the ID the record is stored under. The textbox is made read-only so the
                // key cannot change during an edit.
                OldEntityKey = Entity.MachineID;
                this.txtMachineID.ReadOnly = true;
            }
        }

        public override bool SaveEntity()
        {
            // The list is rebuilt from scratch on each save. Unchecked pages drop out, and each
            // link takes the MachineID as it stands at save time.
            Entity.LinkTableGroupList = clbTablePages.CheckedItems.Cast<TablePageDTO>()
                .Select(x => new MachineLinkTableGroupDTO { MachineID = Entity.MachineID, TablePageNo = x.PageNo }).ToList();
            return base.SaveEntity();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMachineID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbMachineType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbDefaultPrinter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbDefaultCheckListPrinter;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbFixedJobListPrinter;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbDefaultDrawerNo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtIpAddress;
        private System.Windows.Forms.CheckBox chkDisabled;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckedListBox clbTablePages;

        /// <summary>
        /// Each bound control's Tag names an entity property. clbTablePages has no Tag because it
        /// is filled and read by hand in FormOnLoad and SaveEntity.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtMachineID = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbMachineType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbDefaultPrinter = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbDefaultCheckListPrinter = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbFixedJobListPrinter = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbDefaultDrawerNo = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtIpAddress = new System.Windows.Forms.TextBox();
            this.chkDisabled = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.clbTablePages = new System.Windows.Forms.CheckedListBox();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.label1);
            this.panelControl1.Controls.Add(this.txtMachineID);
            this.panelControl1.Controls.Add(this.label2);
            this.panelControl1.Controls.Add(this.txtDescription);
            this.panelControl1.Controls.Add(this.label3);
            this.panelControl1.Controls.Add(this.cmbMachineType);
            this.panelControl1.Controls.Add(this.label4);
            this.panelControl1.Controls.Add(this.cmbDefaultPrinter);
            this.panelControl1.Controls.Add(this.label5);
            this.panelControl1.Controls.Add(this.cmbDefaultCheckListPrinter);
            this.panelControl1.Controls.Add(this.label6);
            this.panelControl1.Controls.Add(this.cmbFixedJobListPrinter);
            this.panelControl1.Controls.Add(this.label7);
            this.panelControl1.Controls.Add(this.cmbDefaultDrawerNo);
            this.panelControl1.Controls.Add(this.label8);
            this.panelControl1.Controls.Add(this.txtIpAddress);
            this.panelControl1.Controls.Add(this.chkDisabled);
            this.panelControl1.Controls.Add(this.label9);
            this.panelControl1.Controls.Add(this.clbTablePages);
            this.panelControl1.Size = new System.Drawing.Size(400, 470);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Terminal ID:";
            // 
            // txtMachineID
            // 
            this.txtMachineID.Location = new System.Drawing.Point(140, 15);
            this.txtMachineID.Name = "txtMachineID";
            this.txtMachineID.Size = new System.Drawing.Size(240, 23);
            this.txtMachineID.TabIndex = 1;
            this.txtMachineID.Tag = "MachineID";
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
            this.label3.Text = "Type:";
            // 
            // cmbMachineType
            // 
            this.cmbMachineType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMachineType.Location = new System.Drawing.Point(140, 79);
            this.cmbMachineType.Name = "cmbMachineType";
            this.cmbMachineType.Size = new System.Drawing.Size(240, 23);
            this.cmbMachineType.TabIndex = 5;
            this.cmbMachineType.Tag = "MachineType";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "Default Printer:";
            // 
            // cmbDefaultPrinter
            // 
            this.cmbDefaultPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultPrinter.Location = new System.Drawing.Point(140, 111);
            this.cmbDefaultPrinter.Name = "cmbDefaultPrinter";
            this.cmbDefaultPrinter.Size = new System.Drawing.Size(240, 23);
            this.cmbDefaultPrinter.TabIndex = 7;
            this.cmbDefaultPrinter.Tag = "DefaultPrinter";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 147);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 15);
            this.label5.TabIndex = 8;
            this.label5.Text = "Check List Printer:";
            // 
            // cmbDefaultCheckListPrinter
            // 
            this.cmbDefaultCheckListPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultCheckListPrinter.Location = new System.Drawing.Point(140, 143);
            this.cmbDefaultCheckListPrinter.Name = "cmbDefaultCheckListPrinter";
            this.cmbDefaultCheckListPrinter.Size = new System.Drawing.Size(240, 23);
            this.cmbDefaultCheckListPrinter.TabIndex = 9;
            this.cmbDefaultCheckListPrinter.Tag = "DefaultCheckListPrinter";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 179);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 15);
            this.label6.TabIndex = 10;
            this.label6.Text = "Job List Printer:";
            // 
            // cmbFixedJobListPrinter
            // 
            this.cmbFixedJobListPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFixedJobListPrinter.Location = new System.Drawing.Point(140, 175);
            this.cmbFixedJobListPrinter.Name = "cmbFixedJobListPrinter";
            this.cmbFixedJobListPrinter.Size = new System.Drawing.Size(240, 23);
            this.cmbFixedJobListPrinter.TabIndex = 11;
            this.cmbFixedJobListPrinter.Tag = "FixedJobListPrinter";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 211);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 15);
            this.label7.TabIndex = 12;
            this.label7.Text = "Drawer:";
            // 
            // cmbDefaultDrawerNo
            // 
            this.cmbDefaultDrawerNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultDrawerNo.Location = new System.Drawing.Point(140, 207);
            this.cmbDefaultDrawerNo.Name = "cmbDefaultDrawerNo";
            this.cmbDefaultDrawerNo.Size = new System.Drawing.Size(240, 23);
            this.cmbDefaultDrawerNo.TabIndex = 13;
            this.cmbDefaultDrawerNo.Tag = "DefaultDrawerNo";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 243);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 15);
            this.label8.TabIndex = 14;
            this.label8.Text = "IP Address:";
            // 
            // txtIpAddress
            // 
            this.txtIpAddress.Location = new System.Drawing.Point(140, 239);
            this.txtIpAddress.Name = "txtIpAddress";
            this.txtIpAddress.Size = new System.Drawing.Size(240, 23);
            this.txtIpAddress.TabIndex = 15;
            this.txtIpAddress.Tag = "IpAddress";
            // 
            // chkDisabled
            // 
            this.chkDisabled.Location = new System.Drawing.Point(140, 271);
            this.chkDisabled.Name = "chkDisabled";
            this.chkDisabled.Size = new System.Drawing.Size(240, 24);
            this.chkDisabled.TabIndex = 16;
            this.chkDisabled.Tag = "Disabled";
            this.chkDisabled.Text = "Disabled";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 307);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 15);
            this.label9.TabIndex = 17;
            this.label9.Text = "Table Pages:";
            // 
            // clbTablePages
            // 
            this.clbTablePages.Location = new System.Drawing.Point(140, 303);
            this.clbTablePages.Name = "clbTablePages";
            this.clbTablePages.CheckOnClick = true;
            this.clbTablePages.Size = new System.Drawing.Size(240, 150);
            this.clbTablePages.TabIndex = 18;
            // 
            // FrmMachineItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 527);
            this.Name = "FrmMachineItem";
            this.Text = "Terminal";
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
