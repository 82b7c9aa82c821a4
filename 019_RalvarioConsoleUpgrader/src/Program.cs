/*
 * Runs one upgrade when no other copy of this process is running. It takes the target's process
 * name, version value, version name and zip URL from the command line, or else from a version
 * check, and passes them to UpgraderExecutor.
 */
using System.Diagnostics;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.UpgradeManager.Utils;

namespace Ralvario.ConsoleUpgrader
{
    class Program
    {
        static void Main(string[] args)
        {
            if (ProcessHelper.ProcessRunningCount(Process.GetCurrentProcess().ProcessName) > 1)
                return;
            

            var upgradeArgs = GetAutoUpgradeArgs(args);

            if (upgradeArgs != null)
            {
                new UpgraderExecutor().Excute(upgradeArgs);
            }
        }

        private static string[] GetAutoUpgradeArgs(string[] inputArgs)
        {
            if (inputArgs != null && inputArgs.Length > 0)
            {
                return inputArgs;
            }
            var version = VersionChecker.GetCurrentFullVersion("");
            // An upgrade found by the version check runs only while the target app is not running
            // and the check reports that an upgrade is needed.
            if(version != null && ProcessHelper.ProcessRunningCount(version.AppProcessName) == 0 && version.NeedUpgrade())
            {
                return new string[] { version.AppProcessName, version.NewVersionValue, version.NewVersionName, version.ZipDownloadUrl };
            }
            return null;
        }
    }
}
