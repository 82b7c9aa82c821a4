/*
 * Shows the printer device items in the base list form's grid, and adds a row for each printer
 * number from 1 to 14 that the store lacks, writing it through the setup facade. The same listing
 * builds the printer-number choices for the default, check-list and mobile printer combo boxes. On
 * load, the drawer combo is filled from the enabled drawers before the base load runs. Each
 * refresh loads the single printer device settings object, or a default one, and binds every panel
 * control to the property named in its Tag. Save checks the controls for validation errors, writes
 * that object through the facade and closes the form.
 */
using Ninject;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Ralvario.Infrastructure.Common.Entities;
    using Ralvario.Infrastructure.Platform.Winform;
    using Ralvario.Quokka.Admin.Facade;
    using Ralvario.Quokka.Admin.Facade.Dtos;
    using Ralvario.Quokka.Common;
    using Ralvario.Quokka.Facade;



    public class FrmPrinterDeviceList : FrmDataListBase<PrinterDeviceItemDTO,PrinterDeviceSetupFacade,FrmPrinterDeviceItem>
    {
        /// <summary>
        /// Built again on every refresh with the form's error provider, so its bindings always
        /// target the current _printerDeviceDTO.
        /// </summary>
        private ControlBindingHelper<PrinterDeviceDTO> controlBindingHelper;
        /// <summary>
        /// The instance that every panel binding writes into and that btnSave saves; replacing it
        /// without rebinding would save an object the controls no longer edit.
        /// </summary>
        private PrinterDeviceDTO _printerDeviceDTO;
        [Inject]
        public DrawerDeviceSetupFacade DrawerDeviceSetupFacade { get; set; }

        public FrmPrinterDeviceList()
        {
            this.InitializeComponent();
            // The add button stays hidden because the missing printer numbers are created in
            // ListDataFromStore.
            this.DisplayAddButton(false);
        }

        public override IEnumerable<PrinterDeviceItemDTO> ListDataFromStore()
        {
            List<PrinterDeviceItemDTO> list = base.ListDataFromStore().ToList<PrinterDeviceItemDTO>();
            // Numbers already present are skipped. For example, if the store holds 1, 2 and 5,
            // then 3, 4 and 6 to 14 are created, which is 11 new items. Items numbered outside 1
            // to 14, and duplicates, are kept as they are.
            for (int index = 1; index <= 14; ++index)
            {
                if (list.Any<PrinterDeviceItemDTO>(x => x.PrinterNo == index))
                {
                    continue;
                }

                var item = new PrinterDeviceItemDTO()
                {
                    PrinterNo = index,
                    PrinterName = "",
                    TableOrderJobListTitle = "JOB List",
                    QuickServiceJobListTitle = "JOB List",
                    PhoneOrderJobListTitle = "JOB List"
                };
                list.Add(item);
                // Each filler item is also added through the facade, so a later listing that finds
                // it will skip it.
                GetSetupFacade().Add(item);
            }

            // One choice per listed printer, sorted by number, with the printer number as Index
            // and "Printer n" as the text.
            List<Ralvario.Infrastructure.Common.Entities.ComboBoxData> nullCombo1 =
                   list.Select<PrinterDeviceItemDTO, Ralvario.Infrastructure.Common.Entities.ComboBoxData>(p => 
                       new Ralvario.Infrastructure.Common.Entities.ComboBoxData()
                   {
                       Index = p.PrinterNo,
                       Value = p.PrinterNo.ToString(),
                       Text = "Printer " + p.PrinterNo.ToString()
                   }).OrderBy(x => x.Index).ToList<Ralvario.Infrastructure.Common.Entities.ComboBoxData>();

            // The "N/A" entry goes first with Index 0, so a stored ID of 0 shows as no printer.
            nullCombo1.Insert(0,new Ralvario.Infrastructure.Common.Entities.ComboBoxData()
            {
                Index = 0,
                Value = "0",
                Text = "N/A"
            });

            this.cmbDefaultPrinter.DisplayMember = "Text";
            // SelectedValue is the int printer number, which RefreshOperation binds to the DTO's
            // printer ID property named in the Tag.
            this.cmbDefaultPrinter.ValueMember = "Index";
            this.cmbDefaultPrinter.DataSource = nullCombo1;

            // Each combo gets its own array. Combos sharing one list as DataSource in the same
            // BindingContext would share a CurrencyManager, and picking a printer in one would
            // move the others.
            Ralvario.Infrastructure.Common.Entities.ComboBoxData[] nullCombo2 = new Ralvario.Infrastructure.Common.Entities.ComboBoxData[nullCombo1.Count];
            nullCombo1.CopyTo(nullCombo2);
            this.cmbCheckListPrinter.DisplayMember = "Text";
            this.cmbCheckListPrinter.ValueMember = "Index";
            this.cmbCheckListPrinter.DataSource = nullCombo2;
            Ralvario.Infrastructure.Common.Entities.ComboBoxData[] nullCombo3 = new Ralvario.Infrastructure.Common.Entities.ComboBoxData[nullCombo1.Count];
            nullCombo1.CopyTo(nullCombo3);
            this.cmbMobilePrinter.DisplayMember = "Text";
            this.cmbMobilePrinter.ValueMember = "Index";
            this.cmbMobilePrinter.DataSource = nullCombo3;
            return list;
        }

        public override void OnLoadOperation()
        {
            BindDrawers();
            base.OnLoadOperation();
        }

        public override void RefreshOperation()
        {
            base.RefreshOperation();
            // If the facade returns no settings, a default is used: business 1, default printer 1,
            // and 5 feed lines before the cut and before the job list.
            this._printerDeviceDTO = ((PrinterDeviceSetupFacade)GetSetupFacade()).GetPrinterDevice();
            if (_printerDeviceDTO == null)
            {
                _printerDeviceDTO = new PrinterDeviceDTO() { BuzId = 1, DefaultPrinterIDNo = 1, FeedLinesBeforeCut = 5, FeedLinesBeforePringJob = 5 };
            }

            // Clearing first keeps a single binding per combo, pointed at the DTO just loaded.
            // After Clear, the Count check always passes.
            this.cmbDefaultPrinter.DataBindings.Clear();
            if (this.cmbDefaultPrinter.DataBindings.Count == 0)
            {
                this.cmbDefaultPrinter.DataBindings.Add("SelectedValue", this._printerDeviceDTO, this.cmbDefaultPrinter.Tag.ToString());
            }
            this.cmbCheckListPrinter.DataBindings.Clear();
            if (this.cmbCheckListPrinter.DataBindings.Count == 0)
            {
                this.cmbCheckListPrinter.DataBindings.Add("SelectedValue", this._printerDeviceDTO, this.cmbCheckListPrinter.Tag.ToString());
            }
            this.cmbMobilePrinter.DataBindings.Clear();
            if (this.cmbMobilePrinter.DataBindings.Count == 0)
            {
                this.cmbMobilePrinter.DataBindings.Add("SelectedValue", this._printerDeviceDTO, this.cmbMobilePrinter.Tag.ToString());
            }

            this.cmbDrawer.DataBindings.Clear();
            if (this.cmbDrawer.DataBindings.Count == 0)
            {
                // No drawer chosen is written as "", as .NET does; Mono would write DBNull, which the
                // text field refuses, and Save would then do nothing.
                this.cmbDrawer.DataBindings.Add("SelectedValue", this._printerDeviceDTO, this.cmbDrawer.Tag.ToString()).Parse += (s, e) =>
                {
                    if (e.Value == null || e.Value is DBNull) e.Value = "";
                };
            }

            // Binds the remaining panel controls, such as the feed-line boxes and checkboxes, to
            // the same DTO; those controls also name their properties in Tag.
            // The helper skips bound controls, so the boxes are unbound from the last refresh's DTO first.
            foreach (Control box in new Control[] { textEdit1, textEdit2, checkEdit1, checkEdit2 }) box.DataBindings.Clear();
            controlBindingHelper = new ControlBindingHelper<PrinterDeviceDTO>(dxErrorProvider1);
            controlBindingHelper.ControlDataBindings(panelControl2, _printerDeviceDTO, OpState.UPDATE);

        }

        /// <summary>
        /// Grid columns map to fields of PrinterDeviceItemDTO, and GoWithMessage is shown as a
        /// checkbox column.
        /// </summary>
        public override IEnumerable<GridColumnDef> InitColumnDefs()
        {
            List<GridColumnDef> source = new List<GridColumnDef>();
            source.Add(new GridColumnDef()
            {
                Caption = "Printer No.",
                FieldName = "PrinterNoDesc"
            });
            source.Add(new GridColumnDef()
            {
                Caption = "Model",
                FieldName = "ModelType"
            });
            source.Add(new GridColumnDef()
            {
                Caption = "Port",
                FieldName = "PortType"
            });
            source.Add(new GridColumnDef()
            {
                Caption = "Setting",
                FieldName = "PortSettingDesc"
            });
            source.Add(new GridColumnDef()
            {
                Caption = "Go With Message",
                FieldName = "GoWithMessage",
                ColumnType = GridColumnDef.ColumnTypeEnum.CheckBox
            });

            return source;
        }

        /// <summary>
        /// Fills cmbDrawer with a blank entry followed by the enabled drawers. ValueMember is
        /// "Value", so the bound DefaultDrawerNo receives the drawer number as a string, and ""
        /// when the blank entry is chosen.
        /// </summary>
        private void BindDrawers()
        {
            // Only drawers whose Enabled is true are offered, so a saved drawer number that is now
            // disabled has no matching entry.
            var list = DrawerDeviceSetupFacade.List().Where(x => x.Enabled == true);
            List<ComboBoxData> comboxDataList = new List<ComboBoxData>();
            comboxDataList.Add(new ComboBoxData()
            {
                Index = 0,
                Value = "",
                Text = ""
            });
            // Index only numbers the entries in order and is not the bound value.
            int index = 1;
            foreach (var drawer in list)
            {
                comboxDataList.Add(new ComboBoxData()
                {
                    Index = index,
                    Value = drawer.DrawerNo,
                    Text = drawer.Description ?? drawer.DrawerNo
                });
                index++;
            }
            this.cmbDrawer.DisplayMember = "Text";
            this.cmbDrawer.ValueMember = "Value";
            this.cmbDrawer.DataSource = comboxDataList;
        }

        public override void DoubleClickGridOperation()
        {
            // A double-click on a grid row opens the same edit path as the base form's edit
            // operation.
            EditOperation();
        }

        /// <summary>
        /// If validation fails, nothing is saved and the form stays open. If it passes, the whole
        /// DTO is saved at once, not only the changed fields.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (CheckInput())
            {
                ((PrinterDeviceSetupFacade)GetSetupFacade()).SavePrinterDevice(_printerDeviceDTO);
                MessageBox.Show("Save Success");
                Close();
            }
        }

        public virtual bool CheckInput()
        {

            // Looks for validation errors across the form's controls, which include the panel
            // controls bound by the helper.
            if (ValidationHelper.hasValidationErrors(Controls))
                return false;

            return true;
        }

        private void FrmPrinterDeviceList_Load(object sender, EventArgs e)
        {

        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cmbDefaultPrinter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbCheckListPrinter = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbMobilePrinter = new System.Windows.Forms.ComboBox();
            this.textEdit1 = new System.Windows.Forms.TextBox();
            this.textEdit2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.checkEdit1 = new System.Windows.Forms.CheckBox();
            this.checkEdit2 = new System.Windows.Forms.CheckBox();
            this.dxErrorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnSave = new System.Windows.Forms.Button();
            this.cmbDrawer = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelControl2.SuspendLayout();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Size = new System.Drawing.Size(821, 434);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.cmbDrawer);
            this.panelControl2.Controls.Add(this.label6);
            this.panelControl2.Controls.Add(this.checkEdit2);
            this.panelControl2.Controls.Add(this.checkEdit1);
            this.panelControl2.Controls.Add(this.label5);
            this.panelControl2.Controls.Add(this.label4);
            this.panelControl2.Controls.Add(this.textEdit2);
            this.panelControl2.Controls.Add(this.textEdit1);
            this.panelControl2.Controls.Add(this.label3);
            this.panelControl2.Controls.Add(this.cmbMobilePrinter);
            this.panelControl2.Controls.Add(this.label2);
            this.panelControl2.Controls.Add(this.cmbCheckListPrinter);
            this.panelControl2.Controls.Add(this.label1);
            this.panelControl2.Controls.Add(this.cmbDefaultPrinter);
            this.panelControl2.Location = new System.Drawing.Point(0, 434);
            this.panelControl2.Size = new System.Drawing.Size(821, 156);
            this.panelControl2.Controls.SetChildIndex(this.panelControl3, 0);
            this.panelControl2.Controls.SetChildIndex(this.cmbDefaultPrinter, 0);
            this.panelControl2.Controls.SetChildIndex(this.label1, 0);
            this.panelControl2.Controls.SetChildIndex(this.cmbCheckListPrinter, 0);
            this.panelControl2.Controls.SetChildIndex(this.label2, 0);
            this.panelControl2.Controls.SetChildIndex(this.cmbMobilePrinter, 0);
            this.panelControl2.Controls.SetChildIndex(this.label3, 0);
            this.panelControl2.Controls.SetChildIndex(this.textEdit1, 0);
            this.panelControl2.Controls.SetChildIndex(this.textEdit2, 0);
            this.panelControl2.Controls.SetChildIndex(this.label4, 0);
            this.panelControl2.Controls.SetChildIndex(this.label5, 0);
            this.panelControl2.Controls.SetChildIndex(this.checkEdit1, 0);
            this.panelControl2.Controls.SetChildIndex(this.checkEdit2, 0);
            this.panelControl2.Controls.SetChildIndex(this.label6, 0);
            this.panelControl2.Controls.SetChildIndex(this.cmbDrawer, 0);
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.btnSave);
            this.panelControl3.Location = new System.Drawing.Point(0, 97);
            this.panelControl3.Controls.SetChildIndex(this.btnSave, 0);
            // 
            // cmbDefaultPrinter
            // 
            this.cmbDefaultPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultPrinter.Location = new System.Drawing.Point(109, 13);
            this.cmbDefaultPrinter.Name = "cmbDefaultPrinter";
            this.cmbDefaultPrinter.Size = new System.Drawing.Size(125, 20);
            this.cmbDefaultPrinter.TabIndex = 12;
            this.cmbDefaultPrinter.Tag = "DefaultPrinterIDNo";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "Default Printer:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(238, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(119, 12);
            this.label2.TabIndex = 15;
            this.label2.Text = "Check List Printer:";
            // 
            // cmbCheckListPrinter
            // 
            this.cmbCheckListPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCheckListPrinter.Location = new System.Drawing.Point(363, 12);
            this.cmbCheckListPrinter.Name = "cmbCheckListPrinter";
            this.cmbCheckListPrinter.Size = new System.Drawing.Size(125, 20);
            this.cmbCheckListPrinter.TabIndex = 14;
            this.cmbCheckListPrinter.Tag = "CheckListPrinterIDNo";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(555, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(137, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "Mobile Device Printer:";
            this.label3.Visible = false;
            // 
            // cmbMobilePrinter
            // 
            this.cmbMobilePrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMobilePrinter.Location = new System.Drawing.Point(693, 46);
            this.cmbMobilePrinter.Name = "cmbMobilePrinter";
            this.cmbMobilePrinter.Size = new System.Drawing.Size(125, 20);
            this.cmbMobilePrinter.TabIndex = 16;
            this.cmbMobilePrinter.Tag = "MobileDefaultPrinterIDNo";
            this.cmbMobilePrinter.Visible = false;
            // 
            // textEdit1
            // 
            this.textEdit1.Location = new System.Drawing.Point(268, 47);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(56, 21);
            this.textEdit1.TabIndex = 18;
            this.textEdit1.Tag = "FeedLinesBeforeCut";
            // 
            // textEdit2
            // 
            this.textEdit2.Location = new System.Drawing.Point(268, 71);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Size = new System.Drawing.Size(56, 21);
            this.textEdit2.TabIndex = 19;
            this.textEdit2.Tag = "FeedLinesBeforePringJob";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(251, 12);
            this.label4.TabIndex = 20;
            this.label4.Text = "Printer feeds lines before cutting pager:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(257, 12);
            this.label5.TabIndex = 21;
            this.label5.Text = "Printer feeds lines before print job list:";
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(332, 75);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Size = new System.Drawing.Size(195, 17);
            this.checkEdit1.TabIndex = 22;
            this.checkEdit1.Tag = "PrintLogoOnPOSPrinter";
            this.checkEdit1.Text = "Print Logo on Tax Invoice";
            // 
            // checkEdit2
            // 
            this.checkEdit2.AutoSize = true;
            this.checkEdit2.Location = new System.Drawing.Point(332, 48);
            this.checkEdit2.Name = "checkEdit2";
            this.checkEdit2.Size = new System.Drawing.Size(222, 16);
            this.checkEdit2.TabIndex = 23;
            this.checkEdit2.Tag = "SupportChinese";
            this.checkEdit2.Text = "Support Chinese Character Printer";
            // 
            // dxErrorProvider1
            // 
            this.dxErrorProvider1.ContainerControl = this;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(645, 11);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(78, 33);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cmbDrawer
            // 
            this.cmbDrawer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDrawer.Items.AddRange(new object[] {
            "Do not linke to any device"});
            this.cmbDrawer.Location = new System.Drawing.Point(599, 13);
            this.cmbDrawer.Name = "cmbDrawer";
            this.cmbDrawer.Size = new System.Drawing.Size(151, 20);
            this.cmbDrawer.TabIndex = 24;
            this.cmbDrawer.Tag = "DefaultDrawerNo";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(491, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(107, 12);
            this.label6.TabIndex = 25;
            this.label6.Text = "Default DrawerNo:";
            // 
            // FrmPrinterDeviceList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 590);
            this.Name = "FrmPrinterDeviceList";
            this.Text = "Printer Device Setup";
            this.Load += new System.EventHandler(this.FrmPrinterDeviceList_Load);
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion

		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textEdit2;
		private System.Windows.Forms.TextBox textEdit1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbMobilePrinter;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbCheckListPrinter;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Like the other bound controls, its Tag holds the name of the PrinterDeviceDTO property
		/// it edits.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbDefaultPrinter;
		private System.Windows.Forms.CheckBox checkEdit2;
		private System.Windows.Forms.CheckBox checkEdit1;
		private System.Windows.Forms.ErrorProvider dxErrorProvider1;
		private System.Windows.Forms.Button btnSave;
		/// <summary>
		/// Unlike the printer combos, this combo binds string drawer numbers rather than int
		/// indexes.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbDrawer;
		private System.Windows.Forms.Label label6;
	}
}
