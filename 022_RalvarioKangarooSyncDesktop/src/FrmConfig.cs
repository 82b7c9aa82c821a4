using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Kangaroo.Sync.Desktop
{
    /// <summary>
    /// Sets the profile the start reads (profilesettings.json beside the program): database,
    /// merchant, branch, system token and view refresh. OK saves and applies it, and only once
    /// every field is filled and the database opens; a SQLite database is the Initial catalog file
    /// in the Data source folder.
    /// </summary>
    public partial class FrmConfig : Form
    {
        public FrmConfig()
        {
            InitializeComponent();
            cboDatabaseType.Items.AddRange(new object[] { DatabaseTypeEnum.SqlServer, DatabaseTypeEnum.MySql, DatabaseTypeEnum.Sqlite });
            cboDatabaseType.SelectedItem = DatabaseTypeEnum.Sqlite;

            var profile = QuokkaProfileSetting.Load()?.ProfileSetting;
            if (profile != null)
            {
                cboDatabaseType.SelectedItem = profile.DatabaseType;
                txtDataSource.Text = profile.DataSource;
                txtInitialCatalog.Text = profile.InitialCatalog;
                chkIntegrated.Checked = profile.AuthEntication == "0";
                txtUserName.Text = profile.UserName;
                txtPassword.Text = profile.UserPwd;
                txtMerchantId.Text = profile.MerchantId;
                txtBranchId.Text = profile.BranchId;
                txtSystemToken.Text = profile.SystemToken;
                numRefreshSeconds.Value = Math.Min(Math.Max(profile.ViewRefreshSeconds, 0), (int)numRefreshSeconds.Maximum);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var old = QuokkaProfileSetting.Load()?.ProfileSetting;
            var profile = new ProfileSetting
            {
                DatabaseType = (DatabaseTypeEnum)cboDatabaseType.SelectedItem,
                DataSource = txtDataSource.Text.Trim(),
                InitialCatalog = txtInitialCatalog.Text.Trim(),
                AuthEntication = chkIntegrated.Checked ? "0" : "1",
                UserName = txtUserName.Text.Trim(),
                UserPwd = txtPassword.Text,
                MerchantId = txtMerchantId.Text.Trim(),
                BranchId = txtBranchId.Text.Trim(),
                SystemToken = txtSystemToken.Text.Trim(),
                ViewRefreshSeconds = (int)numRefreshSeconds.Value,
                HttplistenPrefixes = old?.HttplistenPrefixes,
                SocketPrefixes = old?.SocketPrefixes
            };

            var error = Validate(profile);
            if (error != null)
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            QuokkaProfileSetting.Commit(new QuokkaProfileSetting { ProfileSetting = profile });
            DesktopManager.InitSettingFromXmlConfig(profile);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Null when the profile can be used, else the reason it cannot.
        /// </summary>
        private static string Validate(ProfileSetting profile)
        {
            if (string.IsNullOrWhiteSpace(profile.DataSource) || string.IsNullOrWhiteSpace(profile.InitialCatalog)
                || string.IsNullOrWhiteSpace(profile.MerchantId) || string.IsNullOrWhiteSpace(profile.BranchId)
                || string.IsNullOrWhiteSpace(profile.SystemToken))
            {
                return "Data source, initial catalog, merchant ID, branch ID and system token are required.";
            }
            // Opening a SQLite connection would create a missing file, so the file must be there.
            if (profile.DatabaseType == DatabaseTypeEnum.Sqlite && !File.Exists(Path.Combine(profile.DataSource, profile.InitialCatalog)))
            {
                return "The database file " + Path.Combine(profile.DataSource, profile.InitialCatalog) + " does not exist.";
            }
            try
            {
                // A plain SQLite connection is used for the test: the shared pool keeps the first
                // connection string it is given.
                var connectionString = profile.BuildConnectionString();
                using (var connection = profile.DatabaseType == DatabaseTypeEnum.Sqlite
                    ? new SQLiteConnection(connectionString)
                    : StaticConfig.GetDbConnection(profile.DatabaseType, connectionString))
                {
                    connection.Open();
                }
            }
            catch (Exception ex)
            {
                return "Cannot open the database: " + ex.Message;
            }
            return null;
        }
    }
}
