namespace Ralvario.Kangaroo.Sync.Desktop
{
    partial class FrmConfig
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDatabaseType = new System.Windows.Forms.Label();
            this.cboDatabaseType = new System.Windows.Forms.ComboBox();
            this.lblDataSource = new System.Windows.Forms.Label();
            this.txtDataSource = new System.Windows.Forms.TextBox();
            this.lblInitialCatalog = new System.Windows.Forms.Label();
            this.txtInitialCatalog = new System.Windows.Forms.TextBox();
            this.chkIntegrated = new System.Windows.Forms.CheckBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblMerchantId = new System.Windows.Forms.Label();
            this.txtMerchantId = new System.Windows.Forms.TextBox();
            this.lblBranchId = new System.Windows.Forms.Label();
            this.txtBranchId = new System.Windows.Forms.TextBox();
            this.lblSystemToken = new System.Windows.Forms.Label();
            this.txtSystemToken = new System.Windows.Forms.TextBox();
            this.lblRefreshSeconds = new System.Windows.Forms.Label();
            this.numRefreshSeconds = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numRefreshSeconds)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDatabaseType
            // 
            this.lblDatabaseType.AutoSize = true;
            this.lblDatabaseType.Location = new System.Drawing.Point(12, 18);
            this.lblDatabaseType.Name = "lblDatabaseType";
            this.lblDatabaseType.Size = new System.Drawing.Size(80, 13);
            this.lblDatabaseType.TabIndex = 0;
            this.lblDatabaseType.Text = "Database type";
            // 
            // cboDatabaseType
            // 
            this.cboDatabaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatabaseType.Location = new System.Drawing.Point(130, 15);
            this.cboDatabaseType.Name = "cboDatabaseType";
            this.cboDatabaseType.Size = new System.Drawing.Size(260, 21);
            this.cboDatabaseType.TabIndex = 1;
            // 
            // lblDataSource
            // 
            this.lblDataSource.AutoSize = true;
            this.lblDataSource.Location = new System.Drawing.Point(12, 48);
            this.lblDataSource.Name = "lblDataSource";
            this.lblDataSource.Size = new System.Drawing.Size(66, 13);
            this.lblDataSource.TabIndex = 2;
            this.lblDataSource.Text = "Data source";
            // 
            // txtDataSource
            // 
            this.txtDataSource.Location = new System.Drawing.Point(130, 45);
            this.txtDataSource.Name = "txtDataSource";
            this.txtDataSource.Size = new System.Drawing.Size(260, 20);
            this.txtDataSource.TabIndex = 3;
            // 
            // lblInitialCatalog
            // 
            this.lblInitialCatalog.AutoSize = true;
            this.lblInitialCatalog.Location = new System.Drawing.Point(12, 78);
            this.lblInitialCatalog.Name = "lblInitialCatalog";
            this.lblInitialCatalog.Size = new System.Drawing.Size(70, 13);
            this.lblInitialCatalog.TabIndex = 4;
            this.lblInitialCatalog.Text = "Initial catalog";
            // 
            // txtInitialCatalog
            // 
            this.txtInitialCatalog.Location = new System.Drawing.Point(130, 75);
            this.txtInitialCatalog.Name = "txtInitialCatalog";
            this.txtInitialCatalog.Size = new System.Drawing.Size(260, 20);
            this.txtInitialCatalog.TabIndex = 5;
            // 
            // chkIntegrated
            // 
            this.chkIntegrated.AutoSize = true;
            this.chkIntegrated.Location = new System.Drawing.Point(130, 104);
            this.chkIntegrated.Name = "chkIntegrated";
            this.chkIntegrated.Size = new System.Drawing.Size(140, 17);
            this.chkIntegrated.TabIndex = 6;
            this.chkIntegrated.Text = "Windows authentication";
            this.chkIntegrated.UseVisualStyleBackColor = true;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(12, 133);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(58, 13);
            this.lblUserName.TabIndex = 7;
            this.lblUserName.Text = "User name";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(130, 130);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(260, 20);
            this.txtUserName.TabIndex = 8;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 163);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 9;
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(130, 160);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(260, 20);
            this.txtPassword.TabIndex = 10;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblMerchantId
            // 
            this.lblMerchantId.AutoSize = true;
            this.lblMerchantId.Location = new System.Drawing.Point(12, 193);
            this.lblMerchantId.Name = "lblMerchantId";
            this.lblMerchantId.Size = new System.Drawing.Size(66, 13);
            this.lblMerchantId.TabIndex = 11;
            this.lblMerchantId.Text = "Merchant ID";
            // 
            // txtMerchantId
            // 
            this.txtMerchantId.Location = new System.Drawing.Point(130, 190);
            this.txtMerchantId.Name = "txtMerchantId";
            this.txtMerchantId.Size = new System.Drawing.Size(260, 20);
            this.txtMerchantId.TabIndex = 12;
            // 
            // lblBranchId
            // 
            this.lblBranchId.AutoSize = true;
            this.lblBranchId.Location = new System.Drawing.Point(12, 223);
            this.lblBranchId.Name = "lblBranchId";
            this.lblBranchId.Size = new System.Drawing.Size(55, 13);
            this.lblBranchId.TabIndex = 13;
            this.lblBranchId.Text = "Branch ID";
            // 
            // txtBranchId
            // 
            this.txtBranchId.Location = new System.Drawing.Point(130, 220);
            this.txtBranchId.Name = "txtBranchId";
            this.txtBranchId.Size = new System.Drawing.Size(260, 20);
            this.txtBranchId.TabIndex = 14;
            // 
            // lblSystemToken
            // 
            this.lblSystemToken.AutoSize = true;
            this.lblSystemToken.Location = new System.Drawing.Point(12, 253);
            this.lblSystemToken.Name = "lblSystemToken";
            this.lblSystemToken.Size = new System.Drawing.Size(71, 13);
            this.lblSystemToken.TabIndex = 15;
            this.lblSystemToken.Text = "System token";
            // 
            // txtSystemToken
            // 
            this.txtSystemToken.Location = new System.Drawing.Point(130, 250);
            this.txtSystemToken.Name = "txtSystemToken";
            this.txtSystemToken.Size = new System.Drawing.Size(260, 20);
            this.txtSystemToken.TabIndex = 16;
            this.txtSystemToken.UseSystemPasswordChar = true;
            // 
            // lblRefreshSeconds
            // 
            this.lblRefreshSeconds.AutoSize = true;
            this.lblRefreshSeconds.Location = new System.Drawing.Point(12, 283);
            this.lblRefreshSeconds.Name = "lblRefreshSeconds";
            this.lblRefreshSeconds.Size = new System.Drawing.Size(86, 13);
            this.lblRefreshSeconds.TabIndex = 17;
            this.lblRefreshSeconds.Text = "Refresh seconds";
            // 
            // numRefreshSeconds
            // 
            this.numRefreshSeconds.Location = new System.Drawing.Point(130, 280);
            this.numRefreshSeconds.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numRefreshSeconds.Name = "numRefreshSeconds";
            this.numRefreshSeconds.Size = new System.Drawing.Size(80, 20);
            this.numRefreshSeconds.TabIndex = 18;
            this.numRefreshSeconds.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(234, 320);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 19;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmConfig
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 357);
            this.Controls.Add(this.lblDatabaseType);
            this.Controls.Add(this.cboDatabaseType);
            this.Controls.Add(this.lblDataSource);
            this.Controls.Add(this.txtDataSource);
            this.Controls.Add(this.lblInitialCatalog);
            this.Controls.Add(this.txtInitialCatalog);
            this.Controls.Add(this.chkIntegrated);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblMerchantId);
            this.Controls.Add(this.txtMerchantId);
            this.Controls.Add(this.lblBranchId);
            this.Controls.Add(this.txtBranchId);
            this.Controls.Add(this.lblSystemToken);
            this.Controls.Add(this.txtSystemToken);
            this.Controls.Add(this.lblRefreshSeconds);
            this.Controls.Add(this.numRefreshSeconds);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sync Tool Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numRefreshSeconds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDatabaseType;
        private System.Windows.Forms.ComboBox cboDatabaseType;
        private System.Windows.Forms.Label lblDataSource;
        private System.Windows.Forms.TextBox txtDataSource;
        private System.Windows.Forms.Label lblInitialCatalog;
        private System.Windows.Forms.TextBox txtInitialCatalog;
        private System.Windows.Forms.CheckBox chkIntegrated;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblMerchantId;
        private System.Windows.Forms.TextBox txtMerchantId;
        private System.Windows.Forms.Label lblBranchId;
        private System.Windows.Forms.TextBox txtBranchId;
        private System.Windows.Forms.Label lblSystemToken;
        private System.Windows.Forms.TextBox txtSystemToken;
        private System.Windows.Forms.Label lblRefreshSeconds;
        private System.Windows.Forms.NumericUpDown numRefreshSeconds;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
