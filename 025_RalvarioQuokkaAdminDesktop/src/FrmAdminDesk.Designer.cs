namespace Ralvario.Quokka.Admin.Desktop
{
    partial class FrmAdminDesk
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAdminDesk));
            this.btnProfileSetup = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnMenuGroupSetup = new System.Windows.Forms.Button();
            this.btnItemGroupSetup = new System.Windows.Forms.Button();
            this.btnCategorySetup = new System.Windows.Forms.Button();
            this.btnMenuItemSetup = new System.Windows.Forms.Button();
            this.btnTableInfomationSetup = new System.Windows.Forms.Button();
            this.btnPaymentMethodSetup = new System.Windows.Forms.Button();
            this.btnMachineIDSetup = new System.Windows.Forms.Button();
            this.btnPrintConditionSetup = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnTablePageSetup = new System.Windows.Forms.Button();
            this.btnPrinterDeviceSetup = new System.Windows.Forms.Button();
            this.btnUserManager = new System.Windows.Forms.Button();
            this.btnUserGroup = new System.Windows.Forms.Button();
            this.btnCashDrawer = new System.Windows.Forms.Button();
            this.btnPicture = new System.Windows.Forms.Button();
            this.btnPresetNoteSetup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnProfileSetup
            // 
            this.btnProfileSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnProfileSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnProfileSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProfileSetup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnProfileSetup.ImageList = this.imageList1;
            this.btnProfileSetup.Location = new System.Drawing.Point(19, 40);
            this.btnProfileSetup.Name = "btnProfileSetup";
            this.btnProfileSetup.Size = new System.Drawing.Size(207, 120);
            this.btnProfileSetup.TabIndex = 0;
            this.btnProfileSetup.Text = "Profile Setup";
            this.btnProfileSetup.UseVisualStyleBackColor = false;
            this.btnProfileSetup.Click += new System.EventHandler(this.btnProfileSetup_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnMenuGroupSetup
            // 
            this.btnMenuGroupSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnMenuGroupSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnMenuGroupSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenuGroupSetup.Location = new System.Drawing.Point(19, 182);
            this.btnMenuGroupSetup.Name = "btnMenuGroupSetup";
            this.btnMenuGroupSetup.Size = new System.Drawing.Size(207, 120);
            this.btnMenuGroupSetup.TabIndex = 4;
            this.btnMenuGroupSetup.Text = "Menu Group Setup";
            this.btnMenuGroupSetup.UseVisualStyleBackColor = false;
            this.btnMenuGroupSetup.Click += new System.EventHandler(this.btnMenuGroupSetup_Click);
            // 
            // btnItemGroupSetup
            // 
            this.btnItemGroupSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnItemGroupSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnItemGroupSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnItemGroupSetup.Location = new System.Drawing.Point(443, 182);
            this.btnItemGroupSetup.Name = "btnItemGroupSetup";
            this.btnItemGroupSetup.Size = new System.Drawing.Size(207, 120);
            this.btnItemGroupSetup.TabIndex = 6;
            this.btnItemGroupSetup.Text = "Item Group Setup";
            this.btnItemGroupSetup.UseVisualStyleBackColor = false;
            this.btnItemGroupSetup.Click += new System.EventHandler(this.btnItemGroupSetup_Click);
            // 
            // btnCategorySetup
            // 
            this.btnCategorySetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnCategorySetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnCategorySetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCategorySetup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCategorySetup.ImageList = this.imageList1;
            this.btnCategorySetup.Location = new System.Drawing.Point(230, 182);
            this.btnCategorySetup.Name = "btnCategorySetup";
            this.btnCategorySetup.Size = new System.Drawing.Size(207, 120);
            this.btnCategorySetup.TabIndex = 5;
            this.btnCategorySetup.Text = "Category Setup";
            this.btnCategorySetup.UseVisualStyleBackColor = false;
            this.btnCategorySetup.Click += new System.EventHandler(this.btnCategorySetup_Click);
            // 
            // btnMenuItemSetup
            // 
            this.btnMenuItemSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnMenuItemSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnMenuItemSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenuItemSetup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMenuItemSetup.ImageList = this.imageList1;
            this.btnMenuItemSetup.Location = new System.Drawing.Point(19, 324);
            this.btnMenuItemSetup.Name = "btnMenuItemSetup";
            this.btnMenuItemSetup.Size = new System.Drawing.Size(207, 120);
            this.btnMenuItemSetup.TabIndex = 8;
            this.btnMenuItemSetup.Text = "Menu Item Setup";
            this.btnMenuItemSetup.UseVisualStyleBackColor = false;
            this.btnMenuItemSetup.Click += new System.EventHandler(this.btnMenuItemSetup_Click);
            // 
            // btnTableInfomationSetup
            // 
            this.btnTableInfomationSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnTableInfomationSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTableInfomationSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTableInfomationSetup.Location = new System.Drawing.Point(443, 40);
            this.btnTableInfomationSetup.Name = "btnTableInfomationSetup";
            this.btnTableInfomationSetup.Size = new System.Drawing.Size(207, 120);
            this.btnTableInfomationSetup.TabIndex = 2;
            this.btnTableInfomationSetup.Text = "Table Infomation Setup";
            this.btnTableInfomationSetup.UseVisualStyleBackColor = false;
            this.btnTableInfomationSetup.Click += new System.EventHandler(this.btnTableInfomationSetup_Click);
            // 
            // btnPaymentMethodSetup
            // 
            this.btnPaymentMethodSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPaymentMethodSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnPaymentMethodSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPaymentMethodSetup.ImageIndex = 7;
            this.btnPaymentMethodSetup.Location = new System.Drawing.Point(656, 40);
            this.btnPaymentMethodSetup.Name = "btnPaymentMethodSetup";
            this.btnPaymentMethodSetup.Size = new System.Drawing.Size(207, 120);
            this.btnPaymentMethodSetup.TabIndex = 3;
            this.btnPaymentMethodSetup.Text = "Payment Method Setup";
            this.btnPaymentMethodSetup.UseVisualStyleBackColor = false;
            this.btnPaymentMethodSetup.Click += new System.EventHandler(this.btnPaymentMethodSetup_Click);
            // 
            // btnMachineIDSetup
            // 
            this.btnMachineIDSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnMachineIDSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnMachineIDSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMachineIDSetup.Location = new System.Drawing.Point(19, 469);
            this.btnMachineIDSetup.Name = "btnMachineIDSetup";
            this.btnMachineIDSetup.Size = new System.Drawing.Size(207, 120);
            this.btnMachineIDSetup.TabIndex = 12;
            this.btnMachineIDSetup.Text = "Terminal Setup";
            this.btnMachineIDSetup.UseVisualStyleBackColor = false;
            this.btnMachineIDSetup.Click += new System.EventHandler(this.btnMachineIDSetup_Click);
            // 
            // btnPrintConditionSetup
            // 
            this.btnPrintConditionSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPrintConditionSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnPrintConditionSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrintConditionSetup.Location = new System.Drawing.Point(443, 469);
            this.btnPrintConditionSetup.Name = "btnPrintConditionSetup";
            this.btnPrintConditionSetup.Size = new System.Drawing.Size(207, 120);
            this.btnPrintConditionSetup.TabIndex = 14;
            this.btnPrintConditionSetup.Text = "Print Condition Setup";
            this.btnPrintConditionSetup.UseVisualStyleBackColor = false;
            this.btnPrintConditionSetup.Click += new System.EventHandler(this.btnPrintConditionSetup_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnExit.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Location = new System.Drawing.Point(702, 635);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(161, 67);
            this.btnExit.TabIndex = 18;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnTablePageSetup
            // 
            this.btnTablePageSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnTablePageSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTablePageSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTablePageSetup.Location = new System.Drawing.Point(230, 40);
            this.btnTablePageSetup.Name = "btnTablePageSetup";
            this.btnTablePageSetup.Size = new System.Drawing.Size(207, 120);
            this.btnTablePageSetup.TabIndex = 1;
            this.btnTablePageSetup.Text = "Table Page Setup";
            this.btnTablePageSetup.UseVisualStyleBackColor = false;
            this.btnTablePageSetup.Click += new System.EventHandler(this.btnTablePageSetup_Click);
            // 
            // btnPrinterDeviceSetup
            // 
            this.btnPrinterDeviceSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPrinterDeviceSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnPrinterDeviceSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrinterDeviceSetup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrinterDeviceSetup.ImageList = this.imageList1;
            this.btnPrinterDeviceSetup.Location = new System.Drawing.Point(230, 469);
            this.btnPrinterDeviceSetup.Name = "btnPrinterDeviceSetup";
            this.btnPrinterDeviceSetup.Size = new System.Drawing.Size(207, 120);
            this.btnPrinterDeviceSetup.TabIndex = 13;
            this.btnPrinterDeviceSetup.Text = "Printer Device Setup";
            this.btnPrinterDeviceSetup.UseVisualStyleBackColor = false;
            this.btnPrinterDeviceSetup.Click += new System.EventHandler(this.btnPrinterDeviceSetup_Click);
            // 
            // btnUserManager
            // 
            this.btnUserManager.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnUserManager.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnUserManager.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUserManager.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUserManager.ImageList = this.imageList1;
            this.btnUserManager.Location = new System.Drawing.Point(656, 469);
            this.btnUserManager.Name = "btnUserManager";
            this.btnUserManager.Size = new System.Drawing.Size(207, 120);
            this.btnUserManager.TabIndex = 15;
            this.btnUserManager.Text = "User Manager";
            this.btnUserManager.UseVisualStyleBackColor = false;
            this.btnUserManager.Click += new System.EventHandler(this.btnUserManager_Click);
            // 
            // btnUserGroup
            // 
            this.btnUserGroup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnUserGroup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnUserGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUserGroup.Location = new System.Drawing.Point(443, 324);
            this.btnUserGroup.Name = "btnUserGroup";
            this.btnUserGroup.Size = new System.Drawing.Size(207, 120);
            this.btnUserGroup.TabIndex = 10;
            this.btnUserGroup.Text = "User Group";
            this.btnUserGroup.UseVisualStyleBackColor = false;
            this.btnUserGroup.Click += new System.EventHandler(this.btnUserGroup_Click);
            // 
            // btnCashDrawer
            // 
            this.btnCashDrawer.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnCashDrawer.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnCashDrawer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCashDrawer.Location = new System.Drawing.Point(656, 324);
            this.btnCashDrawer.Name = "btnCashDrawer";
            this.btnCashDrawer.Size = new System.Drawing.Size(207, 120);
            this.btnCashDrawer.TabIndex = 11;
            this.btnCashDrawer.Text = "Cash Drawer Setup";
            this.btnCashDrawer.UseVisualStyleBackColor = false;
            this.btnCashDrawer.Click += new System.EventHandler(this.btnCashDrawer_Click);
            // 
            // btnPicture
            // 
            this.btnPicture.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPicture.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnPicture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPicture.Location = new System.Drawing.Point(230, 324);
            this.btnPicture.Name = "btnPicture";
            this.btnPicture.Size = new System.Drawing.Size(207, 120);
            this.btnPicture.TabIndex = 9;
            this.btnPicture.Text = "Picture Setup";
            this.btnPicture.UseVisualStyleBackColor = false;
            this.btnPicture.Click += new System.EventHandler(this.btnPicture_Click);
            // 
            // btnPresetNoteSetup
            // 
            this.btnPresetNoteSetup.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPresetNoteSetup.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnPresetNoteSetup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPresetNoteSetup.Location = new System.Drawing.Point(656, 182);
            this.btnPresetNoteSetup.Name = "btnPresetNoteSetup";
            this.btnPresetNoteSetup.Size = new System.Drawing.Size(207, 120);
            this.btnPresetNoteSetup.TabIndex = 7;
            this.btnPresetNoteSetup.Text = "Menuitem Notes Setup";
            this.btnPresetNoteSetup.UseVisualStyleBackColor = false;
            this.btnPresetNoteSetup.Click += new System.EventHandler(this.btnPresetNoteSetup_Click);
            // 
            // FrmAdminDesk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 733);
            this.Controls.Add(this.btnPresetNoteSetup);
            this.Controls.Add(this.btnPicture);
            this.Controls.Add(this.btnCashDrawer);
            this.Controls.Add(this.btnUserGroup);
            this.Controls.Add(this.btnUserManager);
            this.Controls.Add(this.btnPrinterDeviceSetup);
            this.Controls.Add(this.btnTablePageSetup);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnPrintConditionSetup);
            this.Controls.Add(this.btnMachineIDSetup);
            this.Controls.Add(this.btnPaymentMethodSetup);
            this.Controls.Add(this.btnTableInfomationSetup);
            this.Controls.Add(this.btnMenuItemSetup);
            this.Controls.Add(this.btnCategorySetup);
            this.Controls.Add(this.btnItemGroupSetup);
            this.Controls.Add(this.btnMenuGroupSetup);
            this.Controls.Add(this.btnProfileSetup);
            this.Name = "FrmAdminDesk";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "System Setup";
            this.Load += new System.EventHandler(this.FrmAdminDesk_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnProfileSetup;
        private System.Windows.Forms.Button btnMenuGroupSetup;
        private System.Windows.Forms.Button btnItemGroupSetup;
        private System.Windows.Forms.Button btnCategorySetup;
        private System.Windows.Forms.Button btnMenuItemSetup;
        private System.Windows.Forms.Button btnTableInfomationSetup;
        private System.Windows.Forms.Button btnPaymentMethodSetup;
        private System.Windows.Forms.Button btnMachineIDSetup;
        private System.Windows.Forms.Button btnPrintConditionSetup;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnTablePageSetup;
        private System.Windows.Forms.Button btnPrinterDeviceSetup;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnUserManager;
        private System.Windows.Forms.Button btnUserGroup;
        private System.Windows.Forms.Button btnCashDrawer;
        private System.Windows.Forms.Button btnPicture;
        private System.Windows.Forms.Button btnPresetNoteSetup;
    }
}
