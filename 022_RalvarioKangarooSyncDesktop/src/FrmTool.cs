/*
 * Main form of the sync tool. On load it resolves the facades from the Ninject kernel, reads the
 * initialized flag, starts the refresh timer and then the scheduler. Button actions run
 * synchronously on the UI thread through RunAction, which logs and shows any failure rather than
 * letting it escape, then redraws. _scheduler is the one shared state: non-null means running, and
 * start/stop, closing and RefreshView all read it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ninject;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Kangaroo.Sync.Common.Config;
using Ralvario.Kangaroo.Sync.Facade;
using Ralvario.Kangaroo.Sync.Facade.Kernel;
using Ralvario.Kangaroo.Sync.Repository;
using Ralvario.Kangaroo.sync.Facade.core.DBScript;

namespace Ralvario.Kangaroo.Sync.Desktop
{
    /// <summary>
    /// Main window of the sync tool: shows the sync state of the branch and the registered sync
    /// tables, runs the sync scheduler and the sync facade's actions, and refreshes the view every
    /// KangarooConfig.ViewRefreshSeconds.
    /// </summary>
    public partial class FrmTool : Form
    {
        private SyncInitFacade _syncInitFacade;

        private DBScriptFacade _dbScriptFacade;

        private SyncDataScheduler _scheduler;

        public FrmTool()
        {
            InitializeComponent();
        }

        private async void FrmTool_Load(object sender, EventArgs e)
        {
            // The start makes the kernel only when it succeeds; after the settings dialog it is
            // made here.
            if (StaticUtility.Kernel == null)
            {
                InjectUtility.CreateKernel();
            }
            _syncInitFacade = StaticUtility.Kernel.Get<SyncInitFacade>();
            _dbScriptFacade = StaticUtility.Kernel.Get<DBScriptFacade>();
            // Going through RunAction means a failed check is logged and shown instead of ending
            // Load.
            RunAction("Check initialization", CheckInitialized);

            // Seconds are clamped to at least one, so a setting of 0 or -3 gives 1000 ms and 5
            // gives 5000 ms.
            timerRefresh.Interval = Math.Max(1, KangarooConfig.ViewRefreshSeconds) * 1000;
            timerRefresh.Start();
            // The timer is already running, so the view keeps refreshing while the scheduler
            // starts.
            await StartScheduler();
        }

        private void FrmTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerRefresh.Stop();
            // Null when the start failed or sync was stopped.
            _scheduler?.Shutdown();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void btnInit_Click(object sender, EventArgs e)
        {
            // Creates the sync tables, registers every business table and gives each its key and
            // change trigger.
            RunAction("Initialize sync", () =>
            {
                _syncInitFacade.InitialSyncDb();
                // Needs the tables InitialSyncDb made; it registers the tables the loop below
                // lists.
                _syncInitFacade.InitialSyncTable();
                foreach (var table in _syncInitFacade.SyncDataTableRepository.ListAll())
                {
                    _syncInitFacade.CreateTriggerAndPId(table.TableName);
                }
                // Updates the flag before RunAction redraws, so the view shows the new state.
                CheckInitialized();
            });
        }

        private void btnSyncNow_Click(object sender, EventArgs e)
        {
            // One pass of each sync job, as the scheduler runs them; they do nothing until the sync
            // is initialized and log their own errors.
            RunAction("Sync now", () =>
            {
                new SyncNormalBaseDataJob().DoExecute(null);
                new SyncBusinessDataJob().DoExecute(null);
            });
        }

        private async void btnStartStop_Click(object sender, EventArgs e)
        {
            if (_scheduler == null)
            {
                await StartScheduler();
            }
            else
            {
                // Clearing the field makes the view show "stopped" and lets the next click build a
                // fresh scheduler.
                _scheduler.Shutdown();
                _scheduler = null;
                ShowMessage("Sync stopped.");
                RefreshView();
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            RunAction("Back up DB script", () => _dbScriptFacade.GenerateDBScript());
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            RunAction("Upload DB scripts", () => _dbScriptFacade.UploadScript());
        }

        /// <summary>
        /// Marks the sync jobs ready when the sync tables are in place, as
        /// SyncInitFacade.initKangarooConfig does, with the repository that reads SQLite as well.
        /// </summary>
        private void CheckInitialized()
        {
            // The static flag set here is what the sync jobs and RefreshView read.
            KangarooConfig.Is_Initialized = StaticUtility.Kernel.Get<SyncInitialDataRepository>().CheckIsInitialized();
        }

        private async System.Threading.Tasks.Task StartScheduler()
        {
            var scheduler = new SyncDataScheduler();
            try
            {
                // The field is set only after Start returns, so a failed start leaves _scheduler
                // null and the button offering "Start sync".
                await scheduler.Start();
                _scheduler = scheduler;
                ShowMessage("Sync started.");
            }
            catch (Exception ex)
            {
                // Stops the scheduler that failed to start; it is never stored.
                scheduler.Shutdown();
                LogHelper.Error("Start sync", ex);
                ShowMessage("Start sync failed: " + ex.Message);
            }
            // Runs after success and failure alike, so the button text and state line match
            // _scheduler.
            RefreshView();
        }

        /// <summary>
        /// Exceptions from action are caught here, so callers such as click handlers never see
        /// them.
        /// </summary>
        private void RunAction(string name, Action action)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                action();
                ShowMessage(name + ": done.");
            }
            catch (Exception ex)
            {
                LogHelper.Error(name, ex);
                ShowMessage(name + " failed: " + ex.Message);
            }
            finally
            {
                // Restored in finally, so a failed action does not leave the wait cursor showing.
                Cursor = Cursors.Default;
            }
            RefreshView();
        }

        private void ShowMessage(string message)
        {
            lblMessage.Text = DateTime.Now.ToString("HH:mm:ss") + "  " + message;
        }

        private void RefreshView()
        {
            // DateTime.MinValue is taken to mean no sync has happened yet.
            var lastSync = KangarooConfig.Latest_Sync_time == DateTime.MinValue ? "never" : KangarooConfig.Latest_Sync_time.ToString("yyyy-MM-dd HH:mm:ss");
            // A null StaticConfig.Settings leaves the database part empty instead of throwing.
            lblState.Text = "Merchant: " + KangarooConfig.MerchantId + "    Branch: " + KangarooConfig.BranchId
                + "    Database: " + StaticConfig.Settings?.DatabaseType + Environment.NewLine
                + "Initialized: " + (KangarooConfig.Is_Initialized ? "yes" : "no") + "    Last sync: " + lastSync
                + "    Sync: " + (_scheduler != null ? "running" : "stopped");
            btnStartStop.Text = _scheduler != null ? "Stop sync" : "Start sync";
            try
            {
                // Projects each table to four columns for the grid.
                dgvTables.DataSource = _syncInitFacade.SyncDataTableRepository.ListAll()
                    .Select(t => new { t.TableName, t.Status, t.DataReadyTime, t.SyncInitTime }).ToList();
            }
            catch (Exception ex)
            {
                dgvTables.DataSource = null;
                // Logged without touching lblMessage, so a failing list does not replace the last
                // action's message.
                LogHelper.Error("List sync tables", ex);
            }
        }
    }
}
