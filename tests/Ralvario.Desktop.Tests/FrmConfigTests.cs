/*
 * Drives the sync tool's FrmConfig dialog through its named controls, pointing it at SQLite files
 * in a temporary folder made for each test, and checks what pressing OK does. Each test builds a
 * filled dialog with Dialog, optionally blanking one field, then presses OK through PressOK, which
 * uses a timer to catch and close any message box. Refused then checks the warning text, that the
 * dialog result is not OK and that no profile file was written. The profile file sits beside the
 * test binaries, so it is deleted both before and after every test.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Desktop;
using Ralvario.Quokka.Common.Config;
using Xunit;

namespace Ralvario.Desktop.Tests
{
    /// <summary>
    /// The sync tool's config dialog, filled and confirmed as a user does: OK refuses with a warning
    /// and saves nothing until every field is filled and the database opens.
    /// </summary>
    public class FrmConfigTests : IDisposable
    {
        /// <summary>
        /// This is the profile file the dialog writes on OK; the assertions only hold if FrmConfig
        /// writes to this same path.
        /// </summary>
        private static readonly string Saved = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profilesettings.json");
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder; Dispose
        /// deletes it.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public FrmConfigTests()
        {
            // Removes a profile left by an earlier run, so the File.Exists checks start from
            // nothing.
            File.Delete(Saved);
            using (var cn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "quokka.db")))
            {
                cn.Open();
                // Gives quokka.db a table, so it is a real SQLite database on disk for the
                // accepting test.
                new SQLiteCommand("CREATE TABLE t (id INTEGER)", cn).ExecuteNonQuery();
            }
            // An empty file whose name holds a semicolon. Because it exists, it passes the
            // existence check, and the failure must come from opening it.
            File.WriteAllText(Path.Combine(dir, "a;b.db"), "");
        }

        public void Dispose()
        {
            File.Delete(Saved);
            // Pooled connections can hold quokka.db open; clearing the pools lets Directory.Delete
            // remove the folder.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Fills every field with valid values aimed at quokka.db in the test folder. The empty
        /// argument names one control to set to two spaces instead; for example, empty:
        /// "txtBranchId" must make the dialog treat branch ID as missing.
        /// </summary>
        private FrmConfig Dialog(string catalog = "quokka.db", string empty = null, DatabaseTypeEnum type = DatabaseTypeEnum.Sqlite, string dataSource = null)
        {
            var form = new FrmConfig();
            form.Show();
            ((ComboBox)form.Controls["cboDatabaseType"]).SelectedItem = type;
            form.Controls["txtDataSource"].Text = dataSource ?? dir;
            form.Controls["txtInitialCatalog"].Text = catalog;
            form.Controls["txtMerchantId"].Text = "M1";
            form.Controls["txtBranchId"].Text = "B1";
            form.Controls["txtSystemToken"].Text = "T1";
            if (empty != null) form.Controls[empty].Text = "  ";
            return form;
        }

        /// <summary>
        /// Presses OK; the warning it shows (Mono's message box, closed by a timer) or null.
        /// </summary>
        private static string PressOK(FrmConfig form)
        {
            string shown = null;
            // A WinForms timer ticks through the UI thread's message loop, and a modal message box
            // keeps that loop running. So the tick fires while PerformClick is still blocked
            // inside the box.
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Any open form other than the dialog is taken to be the message box; ticks
                    // that come before it appears find none and return.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                    if (box == null) return;
                    // The text is read by reflection from the box's private msgbox_text field.
                    shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                };
                timer.Start();
                ((Button)form.Controls["btnOK"]).PerformClick();
            }
            // Null when OK showed no message box, as in the accepting test.
            return shown;
        }

        private static void Refused(FrmConfig form, string message)
        {
            // StartsWith lets messages that end in variable error text, such as "Cannot open the
            // database: ", match on their fixed start.
            Assert.StartsWith(message, PressOK(form));
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.False(File.Exists(Saved));
            form.Dispose();
        }

        [Fact]
        public void RefusesAnEmptyRequiredField()
        {
            // Each of the five fields is blanked in turn on a fresh dialog with all the others
            // valid, and each must give the same warning.
            foreach (var field in new[] { "txtDataSource", "txtInitialCatalog", "txtMerchantId", "txtBranchId", "txtSystemToken" })
            {
                Refused(Dialog(empty: field), "Data source, initial catalog, merchant ID, branch ID and system token are required.");
            }
        }

        [Fact]
        public void RefusesADatabaseThatIsMissingOrDoesNotOpen()
        {
            // Opening would create a missing SQLite file, so its absence is caught first.
            Refused(Dialog("missing.db"), "The database file " + Path.Combine(dir, "missing.db") + " does not exist.");
            Refused(Dialog("a;b.db"), "Cannot open the database: ");
            // Other databases are opened through the program's own connection; nothing listens on port 1.
            Refused(Dialog("pos", type: DatabaseTypeEnum.MySql, dataSource: "127.0.0.1:1"), "Cannot open the database: ");
        }

        [Fact]
        public void AcceptsAnOpeningDatabaseThenSavesAndAppliesTheProfile()
        {
            var form = Dialog();
            // No warning together with DialogResult OK means the dialog accepted the values and
            // closed.
            Assert.Null(PressOK(form));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            form.Dispose();

            var saved = JsonFileHelper.ReadSetting<QuokkaProfileSetting>(Saved).ProfileSetting;
            // The fields are read back through DescryptFields before they are compared with what
            // was typed into the dialog.
            saved.DescryptFields();
            Assert.Equal(new[] { dir, "quokka.db", "M1", "B1", "T1" }, new[] { saved.DataSource, saved.InitialCatalog, saved.MerchantId, saved.BranchId, saved.SystemToken });
            Assert.Equal(DatabaseTypeEnum.Sqlite, saved.DatabaseType);
            // OK also applies the profile to the running program, which shows in
            // KangarooConfig.BranchId.
            Assert.Equal("B1", KangarooConfig.BranchId);
        }
    }
}
