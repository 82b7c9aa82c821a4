/*
 * Edits the single profile record in a Windows Forms maintenance form. On load it switches to the
 * stored profile when there is one and fills the format lists. It then binds list-position and
 * time fields, lets the base class bind the rest, and shows the logo. SetUIState replays the
 * checkbox and combo handlers so the dependent fields match the loaded values. The form also keeps
 * a Logo.png file in the working directory and starts an on-demand database backup through the
 * injected UpgradeFacade.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.General;

namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    public partial class FrmProfileItem : FrmDataBase<ProfileDTO, ProfileSetupFacade>
    {
        /// <summary>
        /// Holds the list built most recently by BindPrinterFormat. Each combo gets its own new
        /// list, so this field ends up pointing at the list of the last combo bound.
        /// </summary>
        private List<ComboBoxData> listPrinterFormats;

        /// <summary>
        /// Holds the list built most recently by BindPrintCategoryFormat, which makes a fresh list
        /// per combo just as the printer-format field does.
        /// </summary>
        private List<ComboBoxData> listPrintCategoryFormats;

        /// <summary>
        /// Ninject sets this property after construction, so it is only usable once the form has
        /// been built through the kernel; btnBackupNow_Click depends on it.
        /// </summary>
        [Inject]
        public UpgradeFacade UpgradeFacade { get; set; }

        public FrmProfileItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The profile is one record: opened in NEW state from the desk, the form edits the stored
        /// profile when there is one. Lists, list positions and times are bound here, before the
        /// Tag bindings of the base, which skip controls already bound.
        /// </summary>
        public override void FormOnLoad()
        {
            // FirstOrDefault gives null when no profile is stored, so the form stays in NEW state
            // and keeps the Entity it was opened with.
            var stored = GetSetupFacade().List().FirstOrDefault();
            if (OpState == OpState.NEW && stored != null)
            {
                Entity = stored;
                OpState = OpState.UPDATE;
            }
            // The format lists get their data sources here, before any binding in this method or
            // the base runs.
            BindPrinterFormats();
            BindPrintCategoryFormats();
            foreach (var box in new[] { cmbMinimumChargeKind, cmbWeekendPriceStartDay, cmbWeekendPriceEndDay, cmbJobListRelateFormat, cmbBackupTime })
            {
                // These fields store the position in the list.
                box.DataBindings.Add("SelectedIndex", Entity, box.Tag.ToString());
            }
            foreach (var box in new[] { txtSurchargeStartTime, txtSurchargeEndTime, txtHappyHourStartTime, txtHappyHourEndTime, timeBackup })
            {
                // Only the time of day counts.
                box.DataBindings.Add("Text", Entity, box.Tag.ToString(), true, DataSourceUpdateMode.OnValidation, null, "HH:mm");
            }
            // Runs after the bindings above, so its own Tag bindings find these controls already
            // bound.
            base.FormOnLoad();
            // The logo is not part of the entity; it is read from Logo.png in the working
            // directory after the bindings are in place.
            LoadLogoImage();
        }

        public override void SetUIState()
        {
            base.SetUIState();
            OldEntityKey = Entity.BuzId.ToString();
            // The handlers run on a change only, so the loaded values set the fields' state here.
            chkAutoServiceCharge_CheckedChanged(this, EventArgs.Empty);
            chkOtherCharge_CheckedChanged(this, EventArgs.Empty);
            chkEnableWeekend_CheckedChanged(this, EventArgs.Empty);
            chkHappyHour_CheckedChanged(this, EventArgs.Empty);
            chkAutoBackup_CheckedChanged(this, EventArgs.Empty);
            chkAutoPrintJobList_CheckedChanged(this, EventArgs.Empty);
            cmbMinimumChargeKind_SelectedIndexChanged(this, EventArgs.Empty);
            cmbJobListRelateFormat_SelectedIndexChanged(this, EventArgs.Empty);
            // Replaying the combo handlers also picks a visible panel or control for the
            // SelectedIndex values loaded from the entity.
            cmbBackupTime_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void chkAutoServiceCharge_CheckedChanged(object sender, EventArgs e)
        {
            // Each field can be edited only while automatic service charge is checked; the values
            // stay bound either way.
            this.txtSurchargeName.ReadOnly = !this.chkAutoServiceCharge.Checked;
            this.txtSurchargeStartTime.ReadOnly = !this.chkAutoServiceCharge.Checked;
            this.txtSurchargeEndTime.ReadOnly = !this.chkAutoServiceCharge.Checked;
            this.txtServiceChargeRate.ReadOnly = !this.chkAutoServiceCharge.Checked;
        }

        private void chkOtherCharge_CheckedChanged(object sender, EventArgs e)
        {
            this.txtOtherChargeName.ReadOnly = !this.chkOtherCharge.Checked;
            this.txtOtherChargeRate.ReadOnly = !this.chkOtherCharge.Checked;
        }

        private void chkEnableWeekend_CheckedChanged(object sender, EventArgs e)
        {
            // The weekend day combos are disabled rather than hidden, so their saved positions
            // stay visible while weekend pricing is off.
            this.cmbWeekendPriceStartDay.Enabled = this.chkEnableWeekend.Checked;
            this.cmbWeekendPriceEndDay.Enabled = this.chkEnableWeekend.Checked;
        }

        private void cmbMinimumChargeKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Position 1 shows only the item code, and position 2 shows the item code plus the
            // per-person amount. Any other position, including 0 or -1 with nothing selected,
            // hides both.
            if (this.cmbMinimumChargeKind.SelectedIndex == 1)
            {
                this.lblMinimumChargeItemCode.Visible = true;
                this.txtMinimumChargeItemCode.Visible = true;

                this.lblMinimumChargePerPerson.Visible = false;
                this.txtMinimumChargePerPerson.Visible = false;
            }
            else if (this.cmbMinimumChargeKind.SelectedIndex == 2)
            {
                this.lblMinimumChargeItemCode.Visible = true;
                this.txtMinimumChargeItemCode.Visible = true;

                this.lblMinimumChargePerPerson.Visible = true;
                this.txtMinimumChargePerPerson.Visible = true;
            }
            else
            {
                this.lblMinimumChargeItemCode.Visible = false;
                this.txtMinimumChargeItemCode.Visible = false;

                this.lblMinimumChargePerPerson.Visible = false;
                this.txtMinimumChargePerPerson.Visible = false;
            }
        }

        private void chkHappyHour_CheckedChanged(object sender, EventArgs e)
        {
            this.grpBpxHappyHour.Enabled = this.chkHappyHour.Checked;
        }
        private void chkAutoBackup_CheckedChanged(object sender, EventArgs e)
        {
            this.grBoxBackup.Enabled = this.chkAutoBackup.Checked;
        }


        private void cmbJobListRelateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Position 0 shows the per-printer formats and any other position shows the per-kind
            // formats. The hidden panel is undocked so the shown one fills the space alone.
            if (this.cmbJobListRelateFormat.SelectedIndex == 0)
            {
                this.panelJobListFormatKind.Visible = false;
                this.panelJobListFormatKind.Dock = DockStyle.None;

                this.panelJobListFormatPrinter.Visible = true;
                this.panelJobListFormatPrinter.Dock = DockStyle.Fill;
            }
            else
            {
                this.panelJobListFormatKind.Visible = true;
                this.panelJobListFormatKind.Dock = DockStyle.Fill;

                this.panelJobListFormatPrinter.Visible = false;
                this.panelJobListFormatPrinter.Dock = DockStyle.None;
            }

        }

        /// <summary>
        /// Fills the fifteen job-list format combos with the same choices. Each combo gets a
        /// separate list instance.
        /// </summary>
        private void BindPrinterFormats()
        {
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter1);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter2);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter3);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter4);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter5);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter6);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter7);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter8);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter9);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter10);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter11);
            this.BindPrinterFormat(this.cmbJobListFormatForPrinter12);
            this.BindPrinterFormat(this.cmbTableServiceJobListFormat);
            this.BindPrinterFormat(this.cmbPhoneOrderJobListFormat);
            this.BindPrinterFormat(this.cmbQuickServiceJobListFormat);
        }

        private void BindPrinterFormat(ComboBox cmbJobListFormatForPrinter)
        {
            // A new list per call keeps the combos independent. In WinForms, controls bound to one
            // list object in one BindingContext share a current position, so picking a format in
            // one combo would change the others.
            listPrinterFormats = new List<ComboBoxData>();
            listPrinterFormats.Add(new ComboBoxData { Index = 0, Text = "Print job list without category" });
            listPrinterFormats.Add(new ComboBoxData { Index = 1, Text = "Print job list with category" });
            // The list order differs from the Index values. With ValueMember set to Index,
            // choosing the third entry gives SelectedValue 13 while SelectedIndex is 2.
            listPrinterFormats.Add(new ComboBoxData { Index = 13, Text = "Print each item on different short docket" });
            listPrinterFormats.Add(new ComboBoxData { Index = 17, Text = "Print on 30mm X 20mm label" });
            listPrinterFormats.Add(new ComboBoxData { Index = 15, Text = "Print on 35mm X 25mm label" });
            listPrinterFormats.Add(new ComboBoxData { Index = 11, Text = "Print on 40mm X 30mm label" });
            listPrinterFormats.Add(new ComboBoxData { Index = 18, Text = "Print on 50mm X 30mm label" });
            listPrinterFormats.Add(new ComboBoxData { Index = 12, Text = "Print on 57mm X 60mm label" });
            listPrinterFormats.Add(new ComboBoxData { Index = 19, Text = "Print on 60mm X 50mm label" });
            listPrinterFormats.Add(new ComboBoxData { Index = 20, Text = "Print on 45mm X 60mm label with QRCode" });
            listPrinterFormats.Add(new ComboBoxData { Index = 21, Text = "Print on 60mm X 100mm label with QRCode" });

            cmbJobListFormatForPrinter.DisplayMember = "Text";
            cmbJobListFormatForPrinter.ValueMember = "Index";

            cmbJobListFormatForPrinter.DataSource = listPrinterFormats;
        }

        private void BindPrintCategoryFormats()
        {
            this.BindPrintCategoryFormat(this.cmbPrintBillCategory);
            this.BindPrintCategoryFormat(this.cmbPrintInvoiceCategory);
        }

        private void BindPrintCategoryFormat(ComboBox comboBox)
        {
            // A separate list per combo keeps the bill and invoice choices from moving together,
            // just as with the printer formats.
            listPrintCategoryFormats = new List<ComboBoxData>();
            listPrintCategoryFormats.Add(new ComboBoxData { Index = 0, Value="0", Text = "Items sort by entry sequence" });
            listPrintCategoryFormats.Add(new ComboBoxData { Index = 1, Value = "1", Text = "Items group by category" });

            comboBox.DisplayMember = "Text";
            // Index is the value member, so the string Value set above does not decide
            // SelectedValue; for these two entries Index and Value match anyway.
            comboBox.ValueMember = "Index";

            comboBox.DataSource = listPrintCategoryFormats;
        }

        private void btnBackupFile_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                // Only the text box changes; the chosen folder reaches the entity through whatever
                // binding that text box has.
                this.txtDefaultBackupPath.Text = this.folderBrowserDialog1.SelectedPath;
            }
        }

        private void cmbBackupTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Position 0 shows the hour combo and position 1 shows the time-of-day picker. With
            // nothing selected (-1), both are hidden.
            this.cmbBackuphour.Visible = this.cmbBackupTime.SelectedIndex == 0;
            this.timeBackup.Visible = this.cmbBackupTime.SelectedIndex == 1;
        }

        private void picLogo_DoubleClick(object sender, EventArgs e)
        {
            // Only asks when a logo is shown. The file removal cannot be undone.
            if (this.picLogo.Image != null)
            {
                if (DialogResult.Yes == MessageBox.Show("Remove Logo?", "info", MessageBoxButtons.YesNo, MessageBoxIcon.Information))
                {
                    // File.Delete does not throw when the file is already gone. It can still fail
                    // if the file is in use.
                    File.Delete(Path.Combine(Environment.CurrentDirectory, "Logo.png"));
                    this.picLogo.Image = null;
                }
            }
        }

        private void LoadLogoImage()
        {
            string path = Path.Combine(Environment.CurrentDirectory, "Logo.png");
            if (File.Exists(path))
            {
                // The image is copied into a new Bitmap and the one from the file is disposed.
                // Image.FromFile keeps its file locked until disposed, so this copy lets the file
                // be deleted or overwritten later.
                using (Image image = Image.FromFile(path))
                {
                    this.picLogo.Image = new Bitmap(image);
                }
            }
        }

        /// <summary>
        /// Copies the chosen PNG over Logo.png in the working directory and then shows it. The form
        /// only ever reads that fixed copy, never the picked file.
        /// </summary>
        private void btnLoadImage_Click(object sender, EventArgs e)
        {
            this.openFileDialog2.Title = "Select Logo Image";
            this.openFileDialog2.InitialDirectory = "c:\\";
            this.openFileDialog2.Filter = "Image File(*.png)|*.png";
            this.openFileDialog2.FileName = "Logo.png";

            if (this.openFileDialog2.ShowDialog() == DialogResult.OK)
            {
                // Overwrite is allowed, so a new logo replaces the old one. This works because
                // LoadLogoImage does not hold the file open.
                File.Copy(openFileDialog2.FileName, Path.Combine(Environment.CurrentDirectory, "Logo.png"), true);
                LoadLogoImage();
            }
        }

        private void chkAutoPrintJobList_CheckedChanged(object sender, EventArgs e)
        {
            // Automatic and manual job-list printing are exclusive. Turning on automatic printing
            // clears manual printing and locks it, while turning automatic printing off only
            // unlocks it and leaves its value as it is.
            if (this.chkAutoPrintJobList.Checked)
            {
                this.chkManuallyPrintJobList.Checked = false;
                this.chkManuallyPrintJobList.Enabled = false;
                // The entity is written directly so it holds false, whatever the disabled
                // checkbox's binding does.
                this.Entity.ManuallyPrintJobList = false;
            }
            else
            {
                this.chkManuallyPrintJobList.Enabled = true;
            }
        }

        private void btnBackupNow_Click(object sender, EventArgs e)
        {
            try
            {
                QuokkaProfileSetting setting = QuokkaProfileSetting.Load();
                // Without a catalog name in the saved profile setting the click does nothing, and
                // no message is shown.
                if (setting != null && setting.ProfileSetting != null && !string.IsNullOrWhiteSpace(setting.ProfileSetting.InitialCatalog))
                {
                    if (!string.IsNullOrWhiteSpace(this.txtDefaultBackupPath.Text))
                    {
                        string initialCatalog = setting.ProfileSetting.InitialCatalog;
                        // The file name is the catalog name followed by the local time as 14
                        // digits (year, month, day, hour, minute, second) and .bak. Separate
                        // backups therefore get distinct names unless two start in the same
                        // second.
                        string filepath = Path.Combine(this.txtDefaultBackupPath.Text, initialCatalog + DateUtils.LocalTime.ToString("yyyyMMddHHmmss") + ".bak");
                        this.UpgradeFacade.BackupDB(filepath, initialCatalog);
                        MessageBox.Show("Backup complete.File Path:" + filepath);
                    }
                    else
                    {
                        MessageBox.Show("select back path first.");
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from loading the setting or from the backup itself,
                // is shown to the user and is not rethrown.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container and then lets the base class dispose the
            // form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
