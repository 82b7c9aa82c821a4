namespace Ralvario.Quokka.Admin.Desktop.Maintain
{
    partial class FrmProfileItem
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCompanyName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTelephone = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtABN = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.btnLoadImage = new System.Windows.Forms.Button();
            this.tabCharges = new System.Windows.Forms.TabPage();
            this.chkAutoServiceCharge = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSurchargeName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtServiceChargeRate = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtSurchargeStartTime = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtSurchargeEndTime = new System.Windows.Forms.TextBox();
            this.chkOtherCharge = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtOtherChargeName = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtOtherChargeRate = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbMinimumChargeKind = new System.Windows.Forms.ComboBox();
            this.lblMinimumChargeItemCode = new System.Windows.Forms.Label();
            this.txtMinimumChargeItemCode = new System.Windows.Forms.TextBox();
            this.lblMinimumChargePerPerson = new System.Windows.Forms.Label();
            this.txtMinimumChargePerPerson = new System.Windows.Forms.TextBox();
            this.chkEnableWeekend = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbWeekendPriceStartDay = new System.Windows.Forms.ComboBox();
            this.cmbWeekendPriceEndDay = new System.Windows.Forms.ComboBox();
            this.chkHappyHour = new System.Windows.Forms.CheckBox();
            this.grpBpxHappyHour = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtHappyHourStartTime = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtHappyHourEndTime = new System.Windows.Forms.TextBox();
            this.tabPrint = new System.Windows.Forms.TabPage();
            this.chkAutoPrintJobList = new System.Windows.Forms.CheckBox();
            this.chkManuallyPrintJobList = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbPrintBillCategory = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cmbPrintInvoiceCategory = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbJobListRelateFormat = new System.Windows.Forms.ComboBox();
            this.grpJobListFormat = new System.Windows.Forms.GroupBox();
            this.panelJobListFormatPrinter = new System.Windows.Forms.Panel();
            this.labelPrinter1 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter1 = new System.Windows.Forms.ComboBox();
            this.labelPrinter2 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter2 = new System.Windows.Forms.ComboBox();
            this.labelPrinter3 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter3 = new System.Windows.Forms.ComboBox();
            this.labelPrinter4 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter4 = new System.Windows.Forms.ComboBox();
            this.labelPrinter5 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter5 = new System.Windows.Forms.ComboBox();
            this.labelPrinter6 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter6 = new System.Windows.Forms.ComboBox();
            this.labelPrinter7 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter7 = new System.Windows.Forms.ComboBox();
            this.labelPrinter8 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter8 = new System.Windows.Forms.ComboBox();
            this.labelPrinter9 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter9 = new System.Windows.Forms.ComboBox();
            this.labelPrinter10 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter10 = new System.Windows.Forms.ComboBox();
            this.labelPrinter11 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter11 = new System.Windows.Forms.ComboBox();
            this.labelPrinter12 = new System.Windows.Forms.Label();
            this.cmbJobListFormatForPrinter12 = new System.Windows.Forms.ComboBox();
            this.panelJobListFormatKind = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.cmbTableServiceJobListFormat = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.cmbQuickServiceJobListFormat = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.cmbPhoneOrderJobListFormat = new System.Windows.Forms.ComboBox();
            this.tabBackup = new System.Windows.Forms.TabPage();
            this.chkAutoBackup = new System.Windows.Forms.CheckBox();
            this.grBoxBackup = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbBackupTime = new System.Windows.Forms.ComboBox();
            this.cmbBackuphour = new System.Windows.Forms.ComboBox();
            this.timeBackup = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.txtDefaultBackupPath = new System.Windows.Forms.TextBox();
            this.btnBackupFile = new System.Windows.Forms.Button();
            this.btnBackupNow = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.panelControl1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabCharges.SuspendLayout();
            this.grpBpxHappyHour.SuspendLayout();
            this.tabPrint.SuspendLayout();
            this.grpJobListFormat.SuspendLayout();
            this.panelJobListFormatPrinter.SuspendLayout();
            this.panelJobListFormatKind.SuspendLayout();
            this.tabBackup.SuspendLayout();
            this.grBoxBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.tabControl1);
            this.panelControl1.Size = new System.Drawing.Size(680, 480);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabCharges);
            this.tabControl1.Controls.Add(this.tabPrint);
            this.tabControl1.Controls.Add(this.tabBackup);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new System.Drawing.Size(680, 480);
            this.tabControl1.TabIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.label1);
            this.tabGeneral.Controls.Add(this.txtCompanyName);
            this.tabGeneral.Controls.Add(this.label2);
            this.tabGeneral.Controls.Add(this.txtTelephone);
            this.tabGeneral.Controls.Add(this.label3);
            this.tabGeneral.Controls.Add(this.txtAddress);
            this.tabGeneral.Controls.Add(this.label4);
            this.tabGeneral.Controls.Add(this.txtABN);
            this.tabGeneral.Controls.Add(this.label5);
            this.tabGeneral.Controls.Add(this.picLogo);
            this.tabGeneral.Controls.Add(this.btnLoadImage);
            this.tabGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(672, 452);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Company Name:";
            // 
            // txtCompanyName
            // 
            this.txtCompanyName.Location = new System.Drawing.Point(150, 15);
            this.txtCompanyName.Name = "txtCompanyName";
            this.txtCompanyName.Size = new System.Drawing.Size(300, 23);
            this.txtCompanyName.TabIndex = 1;
            this.txtCompanyName.Tag = "CompanyName";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Telephone:";
            // 
            // txtTelephone
            // 
            this.txtTelephone.Location = new System.Drawing.Point(150, 47);
            this.txtTelephone.Name = "txtTelephone";
            this.txtTelephone.Size = new System.Drawing.Size(300, 23);
            this.txtTelephone.TabIndex = 3;
            this.txtTelephone.Tag = "Telephone";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Address:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(150, 79);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(300, 23);
            this.txtAddress.TabIndex = 5;
            this.txtAddress.Tag = "Address";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "ABN:";
            // 
            // txtABN
            // 
            this.txtABN.Location = new System.Drawing.Point(150, 111);
            this.txtABN.Name = "txtABN";
            this.txtABN.Size = new System.Drawing.Size(300, 23);
            this.txtABN.TabIndex = 7;
            this.txtABN.Tag = "ABN";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 155);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 15);
            this.label5.TabIndex = 8;
            this.label5.Text = "Logo:";
            // 
            // picLogo
            // 
            this.picLogo.Location = new System.Drawing.Point(150, 151);
            this.picLogo.Name = "picLogo";
            this.picLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.Size = new System.Drawing.Size(200, 120);
            this.picLogo.TabIndex = 9;
            this.picLogo.TabStop = false;
            this.picLogo.DoubleClick += new System.EventHandler(this.picLogo_DoubleClick);
            // 
            // btnLoadImage
            // 
            this.btnLoadImage.Location = new System.Drawing.Point(360, 151);
            this.btnLoadImage.Name = "btnLoadImage";
            this.btnLoadImage.Size = new System.Drawing.Size(90, 30);
            this.btnLoadImage.TabIndex = 10;
            this.btnLoadImage.Text = "Load Logo";
            this.btnLoadImage.Click += new System.EventHandler(this.btnLoadImage_Click);
            // 
            // tabCharges
            // 
            this.tabCharges.Controls.Add(this.chkAutoServiceCharge);
            this.tabCharges.Controls.Add(this.label6);
            this.tabCharges.Controls.Add(this.txtSurchargeName);
            this.tabCharges.Controls.Add(this.label7);
            this.tabCharges.Controls.Add(this.txtServiceChargeRate);
            this.tabCharges.Controls.Add(this.label8);
            this.tabCharges.Controls.Add(this.txtSurchargeStartTime);
            this.tabCharges.Controls.Add(this.label9);
            this.tabCharges.Controls.Add(this.txtSurchargeEndTime);
            this.tabCharges.Controls.Add(this.chkOtherCharge);
            this.tabCharges.Controls.Add(this.label10);
            this.tabCharges.Controls.Add(this.txtOtherChargeName);
            this.tabCharges.Controls.Add(this.label11);
            this.tabCharges.Controls.Add(this.txtOtherChargeRate);
            this.tabCharges.Controls.Add(this.label12);
            this.tabCharges.Controls.Add(this.cmbMinimumChargeKind);
            this.tabCharges.Controls.Add(this.lblMinimumChargeItemCode);
            this.tabCharges.Controls.Add(this.txtMinimumChargeItemCode);
            this.tabCharges.Controls.Add(this.lblMinimumChargePerPerson);
            this.tabCharges.Controls.Add(this.txtMinimumChargePerPerson);
            this.tabCharges.Controls.Add(this.chkEnableWeekend);
            this.tabCharges.Controls.Add(this.label13);
            this.tabCharges.Controls.Add(this.cmbWeekendPriceStartDay);
            this.tabCharges.Controls.Add(this.cmbWeekendPriceEndDay);
            this.tabCharges.Controls.Add(this.chkHappyHour);
            this.tabCharges.Controls.Add(this.grpBpxHappyHour);
            this.tabCharges.Location = new System.Drawing.Point(4, 24);
            this.tabCharges.Name = "tabCharges";
            this.tabCharges.Size = new System.Drawing.Size(672, 452);
            this.tabCharges.TabIndex = 1;
            this.tabCharges.Text = "Charges";
            // 
            // chkAutoServiceCharge
            // 
            this.chkAutoServiceCharge.Location = new System.Drawing.Point(12, 12);
            this.chkAutoServiceCharge.Name = "chkAutoServiceCharge";
            this.chkAutoServiceCharge.Size = new System.Drawing.Size(220, 24);
            this.chkAutoServiceCharge.TabIndex = 0;
            this.chkAutoServiceCharge.Tag = "AutoSurcharge";
            this.chkAutoServiceCharge.Text = "Auto service charge";
            this.chkAutoServiceCharge.CheckedChanged += new System.EventHandler(this.chkAutoServiceCharge_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 46);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 15);
            this.label6.TabIndex = 1;
            this.label6.Text = "Name:";
            // 
            // txtSurchargeName
            // 
            this.txtSurchargeName.Location = new System.Drawing.Point(110, 42);
            this.txtSurchargeName.Name = "txtSurchargeName";
            this.txtSurchargeName.Size = new System.Drawing.Size(150, 23);
            this.txtSurchargeName.TabIndex = 2;
            this.txtSurchargeName.Tag = "SurchargeName";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 78);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 15);
            this.label7.TabIndex = 3;
            this.label7.Text = "Rate(%):";
            // 
            // txtServiceChargeRate
            // 
            this.txtServiceChargeRate.Location = new System.Drawing.Point(110, 74);
            this.txtServiceChargeRate.Name = "txtServiceChargeRate";
            this.txtServiceChargeRate.Size = new System.Drawing.Size(80, 23);
            this.txtServiceChargeRate.TabIndex = 4;
            this.txtServiceChargeRate.Tag = "ServiceChargeRate";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 110);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 15);
            this.label8.TabIndex = 5;
            this.label8.Text = "From:";
            // 
            // txtSurchargeStartTime
            // 
            this.txtSurchargeStartTime.Location = new System.Drawing.Point(110, 106);
            this.txtSurchargeStartTime.Name = "txtSurchargeStartTime";
            this.txtSurchargeStartTime.Size = new System.Drawing.Size(80, 23);
            this.txtSurchargeStartTime.TabIndex = 6;
            this.txtSurchargeStartTime.Tag = "SurchargeStartTime";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(200, 110);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 15);
            this.label9.TabIndex = 7;
            this.label9.Text = "To:";
            // 
            // txtSurchargeEndTime
            // 
            this.txtSurchargeEndTime.Location = new System.Drawing.Point(230, 106);
            this.txtSurchargeEndTime.Name = "txtSurchargeEndTime";
            this.txtSurchargeEndTime.Size = new System.Drawing.Size(80, 23);
            this.txtSurchargeEndTime.TabIndex = 8;
            this.txtSurchargeEndTime.Tag = "SurchargeEndTime";
            // 
            // chkOtherCharge
            // 
            this.chkOtherCharge.Location = new System.Drawing.Point(330, 12);
            this.chkOtherCharge.Name = "chkOtherCharge";
            this.chkOtherCharge.Size = new System.Drawing.Size(220, 24);
            this.chkOtherCharge.TabIndex = 9;
            this.chkOtherCharge.Tag = "OtherCharge";
            this.chkOtherCharge.Text = "Other charge";
            this.chkOtherCharge.CheckedChanged += new System.EventHandler(this.chkOtherCharge_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(330, 46);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 15);
            this.label10.TabIndex = 10;
            this.label10.Text = "Name:";
            // 
            // txtOtherChargeName
            // 
            this.txtOtherChargeName.Location = new System.Drawing.Point(430, 42);
            this.txtOtherChargeName.Name = "txtOtherChargeName";
            this.txtOtherChargeName.Size = new System.Drawing.Size(150, 23);
            this.txtOtherChargeName.TabIndex = 11;
            this.txtOtherChargeName.Tag = "OtherChargeName";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(330, 78);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 15);
            this.label11.TabIndex = 12;
            this.label11.Text = "Rate(%):";
            // 
            // txtOtherChargeRate
            // 
            this.txtOtherChargeRate.Location = new System.Drawing.Point(430, 74);
            this.txtOtherChargeRate.Name = "txtOtherChargeRate";
            this.txtOtherChargeRate.Size = new System.Drawing.Size(80, 23);
            this.txtOtherChargeRate.TabIndex = 13;
            this.txtOtherChargeRate.Tag = "OtherChargeRate";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 154);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 15);
            this.label12.TabIndex = 14;
            this.label12.Text = "Minimum Charge:";
            // 
            // cmbMinimumChargeKind
            // 
            this.cmbMinimumChargeKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMinimumChargeKind.Location = new System.Drawing.Point(130, 150);
            this.cmbMinimumChargeKind.Name = "cmbMinimumChargeKind";
            this.cmbMinimumChargeKind.Items.AddRange(new object[] {
            "No minimum charge",
            "Minimum charge by item",
            "Minimum charge by item per person"});
            this.cmbMinimumChargeKind.Size = new System.Drawing.Size(250, 23);
            this.cmbMinimumChargeKind.TabIndex = 15;
            this.cmbMinimumChargeKind.Tag = "MinimumChargeKind";
            this.cmbMinimumChargeKind.SelectedIndexChanged += new System.EventHandler(this.cmbMinimumChargeKind_SelectedIndexChanged);
            // 
            // lblMinimumChargeItemCode
            // 
            this.lblMinimumChargeItemCode.AutoSize = true;
            this.lblMinimumChargeItemCode.Location = new System.Drawing.Point(400, 154);
            this.lblMinimumChargeItemCode.Name = "lblMinimumChargeItemCode";
            this.lblMinimumChargeItemCode.Visible = false;
            this.lblMinimumChargeItemCode.Size = new System.Drawing.Size(100, 15);
            this.lblMinimumChargeItemCode.TabIndex = 16;
            this.lblMinimumChargeItemCode.Text = "Item Code:";
            // 
            // txtMinimumChargeItemCode
            // 
            this.txtMinimumChargeItemCode.Location = new System.Drawing.Point(480, 150);
            this.txtMinimumChargeItemCode.Name = "txtMinimumChargeItemCode";
            this.txtMinimumChargeItemCode.Visible = false;
            this.txtMinimumChargeItemCode.Size = new System.Drawing.Size(100, 23);
            this.txtMinimumChargeItemCode.TabIndex = 17;
            this.txtMinimumChargeItemCode.Tag = "MinimumChargeItemCode";
            // 
            // lblMinimumChargePerPerson
            // 
            this.lblMinimumChargePerPerson.AutoSize = true;
            this.lblMinimumChargePerPerson.Location = new System.Drawing.Point(400, 186);
            this.lblMinimumChargePerPerson.Name = "lblMinimumChargePerPerson";
            this.lblMinimumChargePerPerson.Visible = false;
            this.lblMinimumChargePerPerson.Size = new System.Drawing.Size(100, 15);
            this.lblMinimumChargePerPerson.TabIndex = 18;
            this.lblMinimumChargePerPerson.Text = "Per Person:";
            // 
            // txtMinimumChargePerPerson
            // 
            this.txtMinimumChargePerPerson.Location = new System.Drawing.Point(480, 182);
            this.txtMinimumChargePerPerson.Name = "txtMinimumChargePerPerson";
            this.txtMinimumChargePerPerson.Visible = false;
            this.txtMinimumChargePerPerson.Size = new System.Drawing.Size(100, 23);
            this.txtMinimumChargePerPerson.TabIndex = 19;
            this.txtMinimumChargePerPerson.Tag = "MinimumChargePerPerson";
            // 
            // chkEnableWeekend
            // 
            this.chkEnableWeekend.Location = new System.Drawing.Point(12, 200);
            this.chkEnableWeekend.Name = "chkEnableWeekend";
            this.chkEnableWeekend.Size = new System.Drawing.Size(220, 24);
            this.chkEnableWeekend.TabIndex = 20;
            this.chkEnableWeekend.Tag = "EnableWeekendPriceFunction";
            this.chkEnableWeekend.Text = "Weekend price";
            this.chkEnableWeekend.CheckedChanged += new System.EventHandler(this.chkEnableWeekend_CheckedChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 234);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 15);
            this.label13.TabIndex = 21;
            this.label13.Text = "From:";
            // 
            // cmbWeekendPriceStartDay
            // 
            this.cmbWeekendPriceStartDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeekendPriceStartDay.Location = new System.Drawing.Point(60, 230);
            this.cmbWeekendPriceStartDay.Name = "cmbWeekendPriceStartDay";
            this.cmbWeekendPriceStartDay.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.cmbWeekendPriceStartDay.Size = new System.Drawing.Size(110, 23);
            this.cmbWeekendPriceStartDay.TabIndex = 22;
            this.cmbWeekendPriceStartDay.Tag = "WeekendPriceStartDay";
            // 
            // cmbWeekendPriceEndDay
            // 
            this.cmbWeekendPriceEndDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeekendPriceEndDay.Location = new System.Drawing.Point(180, 230);
            this.cmbWeekendPriceEndDay.Name = "cmbWeekendPriceEndDay";
            this.cmbWeekendPriceEndDay.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.cmbWeekendPriceEndDay.Size = new System.Drawing.Size(110, 23);
            this.cmbWeekendPriceEndDay.TabIndex = 23;
            this.cmbWeekendPriceEndDay.Tag = "WeekendPriceEndDay";
            // 
            // chkHappyHour
            // 
            this.chkHappyHour.Location = new System.Drawing.Point(330, 170);
            this.chkHappyHour.Name = "chkHappyHour";
            this.chkHappyHour.Size = new System.Drawing.Size(150, 24);
            this.chkHappyHour.TabIndex = 24;
            this.chkHappyHour.Tag = "HappyHour";
            this.chkHappyHour.Text = "Happy hour";
            this.chkHappyHour.CheckedChanged += new System.EventHandler(this.chkHappyHour_CheckedChanged);
            // 
            // grpBpxHappyHour
            // 
            this.grpBpxHappyHour.Controls.Add(this.label14);
            this.grpBpxHappyHour.Controls.Add(this.txtHappyHourStartTime);
            this.grpBpxHappyHour.Controls.Add(this.label15);
            this.grpBpxHappyHour.Controls.Add(this.txtHappyHourEndTime);
            this.grpBpxHappyHour.Location = new System.Drawing.Point(330, 200);
            this.grpBpxHappyHour.Name = "grpBpxHappyHour";
            this.grpBpxHappyHour.Size = new System.Drawing.Size(320, 60);
            this.grpBpxHappyHour.TabIndex = 25;
            this.grpBpxHappyHour.TabStop = false;
            this.grpBpxHappyHour.Text = "Happy Hour";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 27);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 15);
            this.label14.TabIndex = 0;
            this.label14.Text = "From:";
            // 
            // txtHappyHourStartTime
            // 
            this.txtHappyHourStartTime.Location = new System.Drawing.Point(60, 23);
            this.txtHappyHourStartTime.Name = "txtHappyHourStartTime";
            this.txtHappyHourStartTime.Size = new System.Drawing.Size(80, 23);
            this.txtHappyHourStartTime.TabIndex = 1;
            this.txtHappyHourStartTime.Tag = "HappyHourStartTime";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(160, 27);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(100, 15);
            this.label15.TabIndex = 2;
            this.label15.Text = "To:";
            // 
            // txtHappyHourEndTime
            // 
            this.txtHappyHourEndTime.Location = new System.Drawing.Point(200, 23);
            this.txtHappyHourEndTime.Name = "txtHappyHourEndTime";
            this.txtHappyHourEndTime.Size = new System.Drawing.Size(80, 23);
            this.txtHappyHourEndTime.TabIndex = 3;
            this.txtHappyHourEndTime.Tag = "HappyHourEndTime";
            // 
            // tabPrint
            // 
            this.tabPrint.Controls.Add(this.chkAutoPrintJobList);
            this.tabPrint.Controls.Add(this.chkManuallyPrintJobList);
            this.tabPrint.Controls.Add(this.label16);
            this.tabPrint.Controls.Add(this.cmbPrintBillCategory);
            this.tabPrint.Controls.Add(this.label17);
            this.tabPrint.Controls.Add(this.cmbPrintInvoiceCategory);
            this.tabPrint.Controls.Add(this.label18);
            this.tabPrint.Controls.Add(this.cmbJobListRelateFormat);
            this.tabPrint.Controls.Add(this.grpJobListFormat);
            this.tabPrint.Location = new System.Drawing.Point(4, 24);
            this.tabPrint.Name = "tabPrint";
            this.tabPrint.Size = new System.Drawing.Size(672, 452);
            this.tabPrint.TabIndex = 2;
            this.tabPrint.Text = "Print";
            // 
            // chkAutoPrintJobList
            // 
            this.chkAutoPrintJobList.Location = new System.Drawing.Point(12, 12);
            this.chkAutoPrintJobList.Name = "chkAutoPrintJobList";
            this.chkAutoPrintJobList.Size = new System.Drawing.Size(220, 24);
            this.chkAutoPrintJobList.TabIndex = 0;
            this.chkAutoPrintJobList.Tag = "AutoPrintJobList";
            this.chkAutoPrintJobList.Text = "Auto print job list";
            this.chkAutoPrintJobList.CheckedChanged += new System.EventHandler(this.chkAutoPrintJobList_CheckedChanged);
            // 
            // chkManuallyPrintJobList
            // 
            this.chkManuallyPrintJobList.Location = new System.Drawing.Point(250, 12);
            this.chkManuallyPrintJobList.Name = "chkManuallyPrintJobList";
            this.chkManuallyPrintJobList.Size = new System.Drawing.Size(220, 24);
            this.chkManuallyPrintJobList.TabIndex = 1;
            this.chkManuallyPrintJobList.Tag = "ManuallyPrintJobList";
            this.chkManuallyPrintJobList.Text = "Manually print job list";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 50);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 15);
            this.label16.TabIndex = 2;
            this.label16.Text = "Bill:";
            // 
            // cmbPrintBillCategory
            // 
            this.cmbPrintBillCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrintBillCategory.Location = new System.Drawing.Point(110, 46);
            this.cmbPrintBillCategory.Name = "cmbPrintBillCategory";
            this.cmbPrintBillCategory.Size = new System.Drawing.Size(220, 23);
            this.cmbPrintBillCategory.TabIndex = 3;
            this.cmbPrintBillCategory.Tag = "PrintBillCategory";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(12, 82);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(100, 15);
            this.label17.TabIndex = 4;
            this.label17.Text = "Invoice:";
            // 
            // cmbPrintInvoiceCategory
            // 
            this.cmbPrintInvoiceCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrintInvoiceCategory.Location = new System.Drawing.Point(110, 78);
            this.cmbPrintInvoiceCategory.Name = "cmbPrintInvoiceCategory";
            this.cmbPrintInvoiceCategory.Size = new System.Drawing.Size(220, 23);
            this.cmbPrintInvoiceCategory.TabIndex = 5;
            this.cmbPrintInvoiceCategory.Tag = "PrintInvoiceCategory";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(12, 114);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(100, 15);
            this.label18.TabIndex = 6;
            this.label18.Text = "Job List Format:";
            // 
            // cmbJobListRelateFormat
            // 
            this.cmbJobListRelateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListRelateFormat.Location = new System.Drawing.Point(130, 110);
            this.cmbJobListRelateFormat.Name = "cmbJobListRelateFormat";
            this.cmbJobListRelateFormat.Items.AddRange(new object[] {
            "Job list format by printer",
            "Job list format by service kind"});
            this.cmbJobListRelateFormat.Size = new System.Drawing.Size(260, 23);
            this.cmbJobListRelateFormat.TabIndex = 7;
            this.cmbJobListRelateFormat.Tag = "JobListRelateFormat";
            this.cmbJobListRelateFormat.SelectedIndexChanged += new System.EventHandler(this.cmbJobListRelateFormat_SelectedIndexChanged);
            // 
            // grpJobListFormat
            // 
            this.grpJobListFormat.Controls.Add(this.panelJobListFormatPrinter);
            this.grpJobListFormat.Controls.Add(this.panelJobListFormatKind);
            this.grpJobListFormat.Location = new System.Drawing.Point(12, 145);
            this.grpJobListFormat.Name = "grpJobListFormat";
            this.grpJobListFormat.Size = new System.Drawing.Size(640, 222);
            this.grpJobListFormat.TabIndex = 8;
            this.grpJobListFormat.TabStop = false;
            this.grpJobListFormat.Text = "Job List Format";
            // 
            // panelJobListFormatPrinter
            // 
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter1);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter1);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter2);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter2);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter3);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter3);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter4);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter4);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter5);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter5);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter6);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter6);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter7);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter7);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter8);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter8);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter9);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter9);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter10);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter10);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter11);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter11);
            this.panelJobListFormatPrinter.Controls.Add(this.labelPrinter12);
            this.panelJobListFormatPrinter.Controls.Add(this.cmbJobListFormatForPrinter12);
            this.panelJobListFormatPrinter.Location = new System.Drawing.Point(3, 19);
            this.panelJobListFormatPrinter.Name = "panelJobListFormatPrinter";
            this.panelJobListFormatPrinter.Size = new System.Drawing.Size(634, 200);
            this.panelJobListFormatPrinter.TabIndex = 0;
            // 
            // labelPrinter1
            // 
            this.labelPrinter1.AutoSize = true;
            this.labelPrinter1.Location = new System.Drawing.Point(10, 9);
            this.labelPrinter1.Name = "labelPrinter1";
            this.labelPrinter1.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter1.TabIndex = 0;
            this.labelPrinter1.Text = "Printer 1:";
            // 
            // cmbJobListFormatForPrinter1
            // 
            this.cmbJobListFormatForPrinter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter1.Location = new System.Drawing.Point(90, 5);
            this.cmbJobListFormatForPrinter1.Name = "cmbJobListFormatForPrinter1";
            this.cmbJobListFormatForPrinter1.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter1.TabIndex = 1;
            this.cmbJobListFormatForPrinter1.Tag = "JobListFormatForPrinter1";
            // 
            // labelPrinter2
            // 
            this.labelPrinter2.AutoSize = true;
            this.labelPrinter2.Location = new System.Drawing.Point(10, 41);
            this.labelPrinter2.Name = "labelPrinter2";
            this.labelPrinter2.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter2.TabIndex = 2;
            this.labelPrinter2.Text = "Printer 2:";
            // 
            // cmbJobListFormatForPrinter2
            // 
            this.cmbJobListFormatForPrinter2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter2.Location = new System.Drawing.Point(90, 37);
            this.cmbJobListFormatForPrinter2.Name = "cmbJobListFormatForPrinter2";
            this.cmbJobListFormatForPrinter2.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter2.TabIndex = 3;
            this.cmbJobListFormatForPrinter2.Tag = "JobListFormatForPrinter2";
            // 
            // labelPrinter3
            // 
            this.labelPrinter3.AutoSize = true;
            this.labelPrinter3.Location = new System.Drawing.Point(10, 73);
            this.labelPrinter3.Name = "labelPrinter3";
            this.labelPrinter3.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter3.TabIndex = 4;
            this.labelPrinter3.Text = "Printer 3:";
            // 
            // cmbJobListFormatForPrinter3
            // 
            this.cmbJobListFormatForPrinter3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter3.Location = new System.Drawing.Point(90, 69);
            this.cmbJobListFormatForPrinter3.Name = "cmbJobListFormatForPrinter3";
            this.cmbJobListFormatForPrinter3.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter3.TabIndex = 5;
            this.cmbJobListFormatForPrinter3.Tag = "JobListFormatForPrinter3";
            // 
            // labelPrinter4
            // 
            this.labelPrinter4.AutoSize = true;
            this.labelPrinter4.Location = new System.Drawing.Point(10, 105);
            this.labelPrinter4.Name = "labelPrinter4";
            this.labelPrinter4.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter4.TabIndex = 6;
            this.labelPrinter4.Text = "Printer 4:";
            // 
            // cmbJobListFormatForPrinter4
            // 
            this.cmbJobListFormatForPrinter4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter4.Location = new System.Drawing.Point(90, 101);
            this.cmbJobListFormatForPrinter4.Name = "cmbJobListFormatForPrinter4";
            this.cmbJobListFormatForPrinter4.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter4.TabIndex = 7;
            this.cmbJobListFormatForPrinter4.Tag = "JobListFormatForPrinter4";
            // 
            // labelPrinter5
            // 
            this.labelPrinter5.AutoSize = true;
            this.labelPrinter5.Location = new System.Drawing.Point(10, 137);
            this.labelPrinter5.Name = "labelPrinter5";
            this.labelPrinter5.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter5.TabIndex = 8;
            this.labelPrinter5.Text = "Printer 5:";
            // 
            // cmbJobListFormatForPrinter5
            // 
            this.cmbJobListFormatForPrinter5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter5.Location = new System.Drawing.Point(90, 133);
            this.cmbJobListFormatForPrinter5.Name = "cmbJobListFormatForPrinter5";
            this.cmbJobListFormatForPrinter5.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter5.TabIndex = 9;
            this.cmbJobListFormatForPrinter5.Tag = "JobListFormatForPrinter5";
            // 
            // labelPrinter6
            // 
            this.labelPrinter6.AutoSize = true;
            this.labelPrinter6.Location = new System.Drawing.Point(10, 169);
            this.labelPrinter6.Name = "labelPrinter6";
            this.labelPrinter6.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter6.TabIndex = 10;
            this.labelPrinter6.Text = "Printer 6:";
            // 
            // cmbJobListFormatForPrinter6
            // 
            this.cmbJobListFormatForPrinter6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter6.Location = new System.Drawing.Point(90, 165);
            this.cmbJobListFormatForPrinter6.Name = "cmbJobListFormatForPrinter6";
            this.cmbJobListFormatForPrinter6.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter6.TabIndex = 11;
            this.cmbJobListFormatForPrinter6.Tag = "JobListFormatForPrinter6";
            // 
            // labelPrinter7
            // 
            this.labelPrinter7.AutoSize = true;
            this.labelPrinter7.Location = new System.Drawing.Point(330, 9);
            this.labelPrinter7.Name = "labelPrinter7";
            this.labelPrinter7.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter7.TabIndex = 12;
            this.labelPrinter7.Text = "Printer 7:";
            // 
            // cmbJobListFormatForPrinter7
            // 
            this.cmbJobListFormatForPrinter7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter7.Location = new System.Drawing.Point(410, 5);
            this.cmbJobListFormatForPrinter7.Name = "cmbJobListFormatForPrinter7";
            this.cmbJobListFormatForPrinter7.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter7.TabIndex = 13;
            this.cmbJobListFormatForPrinter7.Tag = "JobListFormatForPrinter7";
            // 
            // labelPrinter8
            // 
            this.labelPrinter8.AutoSize = true;
            this.labelPrinter8.Location = new System.Drawing.Point(330, 41);
            this.labelPrinter8.Name = "labelPrinter8";
            this.labelPrinter8.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter8.TabIndex = 14;
            this.labelPrinter8.Text = "Printer 8:";
            // 
            // cmbJobListFormatForPrinter8
            // 
            this.cmbJobListFormatForPrinter8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter8.Location = new System.Drawing.Point(410, 37);
            this.cmbJobListFormatForPrinter8.Name = "cmbJobListFormatForPrinter8";
            this.cmbJobListFormatForPrinter8.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter8.TabIndex = 15;
            this.cmbJobListFormatForPrinter8.Tag = "JobListFormatForPrinter8";
            // 
            // labelPrinter9
            // 
            this.labelPrinter9.AutoSize = true;
            this.labelPrinter9.Location = new System.Drawing.Point(330, 73);
            this.labelPrinter9.Name = "labelPrinter9";
            this.labelPrinter9.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter9.TabIndex = 16;
            this.labelPrinter9.Text = "Printer 9:";
            // 
            // cmbJobListFormatForPrinter9
            // 
            this.cmbJobListFormatForPrinter9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter9.Location = new System.Drawing.Point(410, 69);
            this.cmbJobListFormatForPrinter9.Name = "cmbJobListFormatForPrinter9";
            this.cmbJobListFormatForPrinter9.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter9.TabIndex = 17;
            this.cmbJobListFormatForPrinter9.Tag = "JobListFormatForPrinter9";
            // 
            // labelPrinter10
            // 
            this.labelPrinter10.AutoSize = true;
            this.labelPrinter10.Location = new System.Drawing.Point(330, 105);
            this.labelPrinter10.Name = "labelPrinter10";
            this.labelPrinter10.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter10.TabIndex = 18;
            this.labelPrinter10.Text = "Printer 10:";
            // 
            // cmbJobListFormatForPrinter10
            // 
            this.cmbJobListFormatForPrinter10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter10.Location = new System.Drawing.Point(410, 101);
            this.cmbJobListFormatForPrinter10.Name = "cmbJobListFormatForPrinter10";
            this.cmbJobListFormatForPrinter10.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter10.TabIndex = 19;
            this.cmbJobListFormatForPrinter10.Tag = "JobListFormatForPrinter10";
            // 
            // labelPrinter11
            // 
            this.labelPrinter11.AutoSize = true;
            this.labelPrinter11.Location = new System.Drawing.Point(330, 137);
            this.labelPrinter11.Name = "labelPrinter11";
            this.labelPrinter11.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter11.TabIndex = 20;
            this.labelPrinter11.Text = "Printer 11:";
            // 
            // cmbJobListFormatForPrinter11
            // 
            this.cmbJobListFormatForPrinter11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter11.Location = new System.Drawing.Point(410, 133);
            this.cmbJobListFormatForPrinter11.Name = "cmbJobListFormatForPrinter11";
            this.cmbJobListFormatForPrinter11.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter11.TabIndex = 21;
            this.cmbJobListFormatForPrinter11.Tag = "JobListFormatForPrinter11";
            // 
            // labelPrinter12
            // 
            this.labelPrinter12.AutoSize = true;
            this.labelPrinter12.Location = new System.Drawing.Point(330, 169);
            this.labelPrinter12.Name = "labelPrinter12";
            this.labelPrinter12.Size = new System.Drawing.Size(100, 15);
            this.labelPrinter12.TabIndex = 22;
            this.labelPrinter12.Text = "Printer 12:";
            // 
            // cmbJobListFormatForPrinter12
            // 
            this.cmbJobListFormatForPrinter12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJobListFormatForPrinter12.Location = new System.Drawing.Point(410, 165);
            this.cmbJobListFormatForPrinter12.Name = "cmbJobListFormatForPrinter12";
            this.cmbJobListFormatForPrinter12.Size = new System.Drawing.Size(220, 23);
            this.cmbJobListFormatForPrinter12.TabIndex = 23;
            this.cmbJobListFormatForPrinter12.Tag = "JobListFormatForPrinter12";
            // 
            // panelJobListFormatKind
            // 
            this.panelJobListFormatKind.Controls.Add(this.label20);
            this.panelJobListFormatKind.Controls.Add(this.cmbTableServiceJobListFormat);
            this.panelJobListFormatKind.Controls.Add(this.label21);
            this.panelJobListFormatKind.Controls.Add(this.cmbQuickServiceJobListFormat);
            this.panelJobListFormatKind.Controls.Add(this.label22);
            this.panelJobListFormatKind.Controls.Add(this.cmbPhoneOrderJobListFormat);
            this.panelJobListFormatKind.Location = new System.Drawing.Point(3, 19);
            this.panelJobListFormatKind.Name = "panelJobListFormatKind";
            this.panelJobListFormatKind.Visible = false;
            this.panelJobListFormatKind.Size = new System.Drawing.Size(634, 200);
            this.panelJobListFormatKind.TabIndex = 1;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 9);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(100, 15);
            this.label20.TabIndex = 0;
            this.label20.Text = "Table Service:";
            // 
            // cmbTableServiceJobListFormat
            // 
            this.cmbTableServiceJobListFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTableServiceJobListFormat.Location = new System.Drawing.Point(130, 5);
            this.cmbTableServiceJobListFormat.Name = "cmbTableServiceJobListFormat";
            this.cmbTableServiceJobListFormat.Size = new System.Drawing.Size(300, 23);
            this.cmbTableServiceJobListFormat.TabIndex = 1;
            this.cmbTableServiceJobListFormat.Tag = "TableServiceJobListFormat";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 41);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(100, 15);
            this.label21.TabIndex = 2;
            this.label21.Text = "Quick Service:";
            // 
            // cmbQuickServiceJobListFormat
            // 
            this.cmbQuickServiceJobListFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQuickServiceJobListFormat.Location = new System.Drawing.Point(130, 37);
            this.cmbQuickServiceJobListFormat.Name = "cmbQuickServiceJobListFormat";
            this.cmbQuickServiceJobListFormat.Size = new System.Drawing.Size(300, 23);
            this.cmbQuickServiceJobListFormat.TabIndex = 3;
            this.cmbQuickServiceJobListFormat.Tag = "QuickServiceJobListFormat";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(10, 73);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(100, 15);
            this.label22.TabIndex = 4;
            this.label22.Text = "Phone Order:";
            // 
            // cmbPhoneOrderJobListFormat
            // 
            this.cmbPhoneOrderJobListFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPhoneOrderJobListFormat.Location = new System.Drawing.Point(130, 69);
            this.cmbPhoneOrderJobListFormat.Name = "cmbPhoneOrderJobListFormat";
            this.cmbPhoneOrderJobListFormat.Size = new System.Drawing.Size(300, 23);
            this.cmbPhoneOrderJobListFormat.TabIndex = 5;
            this.cmbPhoneOrderJobListFormat.Tag = "PhoneOrderJobListFormat";
            // 
            // tabBackup
            // 
            this.tabBackup.Controls.Add(this.chkAutoBackup);
            this.tabBackup.Controls.Add(this.grBoxBackup);
            this.tabBackup.Location = new System.Drawing.Point(4, 24);
            this.tabBackup.Name = "tabBackup";
            this.tabBackup.Size = new System.Drawing.Size(672, 452);
            this.tabBackup.TabIndex = 3;
            this.tabBackup.Text = "Backup";
            // 
            // chkAutoBackup
            // 
            this.chkAutoBackup.Location = new System.Drawing.Point(12, 12);
            this.chkAutoBackup.Name = "chkAutoBackup";
            this.chkAutoBackup.Size = new System.Drawing.Size(220, 24);
            this.chkAutoBackup.TabIndex = 0;
            this.chkAutoBackup.Tag = "AutoBackup";
            this.chkAutoBackup.Text = "Auto backup";
            this.chkAutoBackup.CheckedChanged += new System.EventHandler(this.chkAutoBackup_CheckedChanged);
            // 
            // grBoxBackup
            // 
            this.grBoxBackup.Controls.Add(this.label19);
            this.grBoxBackup.Controls.Add(this.cmbBackupTime);
            this.grBoxBackup.Controls.Add(this.cmbBackuphour);
            this.grBoxBackup.Controls.Add(this.timeBackup);
            this.grBoxBackup.Controls.Add(this.label23);
            this.grBoxBackup.Controls.Add(this.label24);
            this.grBoxBackup.Controls.Add(this.txtDefaultBackupPath);
            this.grBoxBackup.Controls.Add(this.btnBackupFile);
            this.grBoxBackup.Controls.Add(this.btnBackupNow);
            this.grBoxBackup.Location = new System.Drawing.Point(12, 45);
            this.grBoxBackup.Name = "grBoxBackup";
            this.grBoxBackup.Size = new System.Drawing.Size(640, 170);
            this.grBoxBackup.TabIndex = 1;
            this.grBoxBackup.TabStop = false;
            this.grBoxBackup.Text = "Backup";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 29);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(100, 15);
            this.label19.TabIndex = 0;
            this.label19.Text = "Backup Time:";
            // 
            // cmbBackupTime
            // 
            this.cmbBackupTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBackupTime.Location = new System.Drawing.Point(110, 25);
            this.cmbBackupTime.Name = "cmbBackupTime";
            this.cmbBackupTime.Items.AddRange(new object[] {
            "Every few hours",
            "Once a day at"});
            this.cmbBackupTime.Size = new System.Drawing.Size(200, 23);
            this.cmbBackupTime.TabIndex = 1;
            this.cmbBackupTime.Tag = "BackupTime";
            this.cmbBackupTime.SelectedIndexChanged += new System.EventHandler(this.cmbBackupTime_SelectedIndexChanged);
            // 
            // cmbBackuphour
            // 
            this.cmbBackuphour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbBackuphour.Location = new System.Drawing.Point(320, 25);
            this.cmbBackuphour.Name = "cmbBackuphour";
            this.cmbBackuphour.Items.AddRange(new object[] {
            "1",
            "2",
            "4",
            "6",
            "12"});
            this.cmbBackuphour.Size = new System.Drawing.Size(80, 23);
            this.cmbBackuphour.TabIndex = 2;
            this.cmbBackuphour.Tag = "BackupFrequency";
            // 
            // timeBackup
            // 
            this.timeBackup.Location = new System.Drawing.Point(320, 25);
            this.timeBackup.Name = "timeBackup";
            this.timeBackup.Visible = false;
            this.timeBackup.Size = new System.Drawing.Size(80, 23);
            this.timeBackup.TabIndex = 3;
            this.timeBackup.Tag = "BackupOnceTime";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(410, 29);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(100, 15);
            this.label23.TabIndex = 4;
            this.label23.Text = "hour(s)";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(12, 69);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(100, 15);
            this.label24.TabIndex = 5;
            this.label24.Text = "Backup Path:";
            // 
            // txtDefaultBackupPath
            // 
            this.txtDefaultBackupPath.Location = new System.Drawing.Point(110, 65);
            this.txtDefaultBackupPath.Name = "txtDefaultBackupPath";
            this.txtDefaultBackupPath.Size = new System.Drawing.Size(400, 23);
            this.txtDefaultBackupPath.TabIndex = 6;
            this.txtDefaultBackupPath.Tag = "DefaultBackupPath";
            // 
            // btnBackupFile
            // 
            this.btnBackupFile.Location = new System.Drawing.Point(515, 64);
            this.btnBackupFile.Name = "btnBackupFile";
            this.btnBackupFile.Size = new System.Drawing.Size(40, 25);
            this.btnBackupFile.TabIndex = 7;
            this.btnBackupFile.Text = "...";
            this.btnBackupFile.Click += new System.EventHandler(this.btnBackupFile_Click);
            // 
            // btnBackupNow
            // 
            this.btnBackupNow.Location = new System.Drawing.Point(110, 105);
            this.btnBackupNow.Name = "btnBackupNow";
            this.btnBackupNow.Size = new System.Drawing.Size(110, 35);
            this.btnBackupNow.TabIndex = 8;
            this.btnBackupNow.Text = "Backup Now";
            this.btnBackupNow.Click += new System.EventHandler(this.btnBackupNow_Click);
            // 
            // folderBrowserDialog1
            // 
            // 
            // openFileDialog2
            // 
            this.openFileDialog2.FileName = "openFileDialog2";
            // 
            // FrmProfileItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 537);
            this.Name = "FrmProfileItem";
            this.Text = "Profile Setup";
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.grBoxBackup.ResumeLayout(false);
            this.grBoxBackup.PerformLayout();
            this.tabBackup.ResumeLayout(false);
            this.tabBackup.PerformLayout();
            this.panelJobListFormatKind.ResumeLayout(false);
            this.panelJobListFormatKind.PerformLayout();
            this.panelJobListFormatPrinter.ResumeLayout(false);
            this.panelJobListFormatPrinter.PerformLayout();
            this.grpJobListFormat.ResumeLayout(false);
            this.grpJobListFormat.PerformLayout();
            this.tabPrint.ResumeLayout(false);
            this.tabPrint.PerformLayout();
            this.grpBpxHappyHour.ResumeLayout(false);
            this.grpBpxHappyHour.PerformLayout();
            this.tabCharges.ResumeLayout(false);
            this.tabCharges.PerformLayout();
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCompanyName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTelephone;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtABN;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Button btnLoadImage;
        private System.Windows.Forms.TabPage tabCharges;
        private System.Windows.Forms.CheckBox chkAutoServiceCharge;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtSurchargeName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtServiceChargeRate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtSurchargeStartTime;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtSurchargeEndTime;
        private System.Windows.Forms.CheckBox chkOtherCharge;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtOtherChargeName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtOtherChargeRate;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cmbMinimumChargeKind;
        private System.Windows.Forms.Label lblMinimumChargeItemCode;
        private System.Windows.Forms.TextBox txtMinimumChargeItemCode;
        private System.Windows.Forms.Label lblMinimumChargePerPerson;
        private System.Windows.Forms.TextBox txtMinimumChargePerPerson;
        private System.Windows.Forms.CheckBox chkEnableWeekend;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cmbWeekendPriceStartDay;
        private System.Windows.Forms.ComboBox cmbWeekendPriceEndDay;
        private System.Windows.Forms.CheckBox chkHappyHour;
        private System.Windows.Forms.GroupBox grpBpxHappyHour;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtHappyHourStartTime;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtHappyHourEndTime;
        private System.Windows.Forms.TabPage tabPrint;
        private System.Windows.Forms.CheckBox chkAutoPrintJobList;
        private System.Windows.Forms.CheckBox chkManuallyPrintJobList;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cmbPrintBillCategory;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cmbPrintInvoiceCategory;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbJobListRelateFormat;
        private System.Windows.Forms.GroupBox grpJobListFormat;
        private System.Windows.Forms.Panel panelJobListFormatPrinter;
        private System.Windows.Forms.Label labelPrinter1;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter1;
        private System.Windows.Forms.Label labelPrinter2;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter2;
        private System.Windows.Forms.Label labelPrinter3;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter3;
        private System.Windows.Forms.Label labelPrinter4;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter4;
        private System.Windows.Forms.Label labelPrinter5;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter5;
        private System.Windows.Forms.Label labelPrinter6;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter6;
        private System.Windows.Forms.Label labelPrinter7;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter7;
        private System.Windows.Forms.Label labelPrinter8;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter8;
        private System.Windows.Forms.Label labelPrinter9;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter9;
        private System.Windows.Forms.Label labelPrinter10;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter10;
        private System.Windows.Forms.Label labelPrinter11;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter11;
        private System.Windows.Forms.Label labelPrinter12;
        private System.Windows.Forms.ComboBox cmbJobListFormatForPrinter12;
        private System.Windows.Forms.Panel panelJobListFormatKind;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cmbTableServiceJobListFormat;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox cmbQuickServiceJobListFormat;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox cmbPhoneOrderJobListFormat;
        private System.Windows.Forms.TabPage tabBackup;
        private System.Windows.Forms.CheckBox chkAutoBackup;
        private System.Windows.Forms.GroupBox grBoxBackup;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cmbBackupTime;
        private System.Windows.Forms.ComboBox cmbBackuphour;
        private System.Windows.Forms.TextBox timeBackup;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtDefaultBackupPath;
        private System.Windows.Forms.Button btnBackupFile;
        private System.Windows.Forms.Button btnBackupNow;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog2;
    }
}
