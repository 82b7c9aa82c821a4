/*
 * Starts the desktop sync tool as a single instance with administrator rights. Main installs
 * global exception logging, exits if another process with the same name is running, and relaunches
 * itself through the runas verb when the user is not an administrator. The launch routine asks
 * Startup to initialize the desktop manager and create the kernel. If that fails, the user must
 * confirm a configuration dialog before the main tool window runs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Ralvario.Kangaroo.Sync.Desktop;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Kangaroo.Sync.Facade.Kernel;

namespace Ralvario.Kangaroo.SyncTools.core
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // CatchException routes UI-thread exceptions to the ThreadException handler, and
                // it has to be set before any form is created.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                string sProcessName = Process.GetCurrentProcess().ProcessName;
                // The count includes this process, so a result above one means another copy is
                // already running.
                if (Process.GetProcesses().Count(pTest => pTest.ProcessName == sProcessName) > 1)
                { Application.Exit(); return; }
                Action launchDesktopApp = new Action(() =>
                   {
                       Application.EnableVisualStyles();
                       Application.SetCompatibleTextRenderingDefault(false);
                       // A false result means initialization failed, so the configuration form is
                       // shown first; any result other than OK ends the app without opening the
                       // main window.
                       var blnStart = Startup.Start();
                       if (!blnStart)
                       {
                           var form = new FrmConfig();
                           if (form.ShowDialog() != DialogResult.OK)
                           {
                               Application.Exit();
                               return;
                           }
                       }
                       Application.Run(new Ralvario.Kangaroo.Sync.Desktop.FrmTool());
                   });
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // A null identity counts as not administrator.
                if (!(identity != null && new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator)))
                {
                    try
                    {
                        var executePath = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                        // Shell execution with the runas verb asks Windows to start an elevated
                        // copy of this executable, after which this process exits.
                        Process.Start(new ProcessStartInfo(executePath) { UseShellExecute = true, Verb = "runas" });
                    }
                    catch
                    {
                        // If elevation cannot be started, for example because the prompt is
                        // declined, the tool runs in this process without administrator rights.
                        launchDesktopApp();
                    }
                    Application.Exit();
                    return;
                }
                launchDesktopApp();
            }
            catch (Exception ex)
            {
                LogHelper.Error("Main", ex);
                // The inner message is appended only when it exists and differs from the outer
                // one.
                MessageBox.Show("Exception:" + ex.Message + " " + ((ex.InnerException != null && ex.InnerException.Message != null && ex.Message != ex.InnerException.Message) ? ex.InnerException.Message : "") + ",please restart the applicaiton.");
            }
        }
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            var ex = e.Exception;
            if (ex != null)
            {
                LogHelper.Error("Application_ThreadException", ex);
            }
            MessageBox.Show("Exception:" + ex.Message + " " + ((ex.InnerException != null && ex.InnerException.Message != null && ex.Message != ex.InnerException.Message) ? ex.InnerException.Message : ""));
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The as-cast gives null for a non-Exception object, and then nothing is logged.
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                LogHelper.Error("CurrentDomain_UnhandledException", ex);
            }
        }
    }
    public class Startup
    {
        public static bool Start()
        {
            var manager = new DesktopManager(Infrastructure.Common.Config.RunEnvironmentTypeEnum.Production);
            var flagIni = manager.Initialize(System.Windows.Forms.Application.ExecutablePath);
            if (flagIni)
            {
                // The kernel is created only after a successful initialization.
                InjectUtility.CreateKernel(); ;
            }
            return flagIni;
        }
    }

}
