/*
 * Keeps the applications listed in the setup config upgraded and running. UpgradeFileAndStartApps
 * reloads that config. For each other listed app, it upgrades the app when the installed and
 * downloaded version values differ and otherwise starts it, then saves the config. An upgrade
 * kills the app, extracts its downloaded zip over the app's setup directory, deletes the zip and
 * copies shared files in. It then stamps the new version onto the item and starts the app. The
 * installer acts on every other app, while any other app acts only on the installer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.LocalConfig;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Infrastructure.Platform.Config
{
    public class UpgradeFileController
    {
        /// <summary>
        /// While true, another call skips the upgrade step but still starts up-to-date apps; the
        /// finally block below clears it however the method exits.
        /// </summary>
        static bool _isUpgradeProcessing = false;

        public static void UpgradeFileAndStartApps()
        {
            try
            {
                LogHelper.Debug("UpgradeFileController.UpgradeFileAndStartApps Execute", "UpgradeFileAndStartApps");
                var setupConfig = ConfigManager.SetupConfig(true);
                if (setupConfig.SetupItems != null)
                {
                    // The loop skips the item matching this name, so an app never upgrades or
                    // restarts itself.
                    var curretProcessName = Process.GetCurrentProcess().ProcessName;
                    //check itself is exist in setup config
                    if (setupConfig.SetupItems.FirstOrDefault(x => x.ProcessName == curretProcessName) != null)
                    {
                        foreach (var setupItem in setupConfig.SetupItems)
                        {
                            //only upgrade other app for setup
                            if (setupItem.ProcessName != curretProcessName && setupItem.VersionValue != 0)
                            {
                                // When the installer runs, every other item passes; in any other
                                // app only the installer's item passes, so a third app's item is
                                // left alone.
                                if (curretProcessName == "Ralvario.Installer" || setupItem.ProcessName == "Ralvario.Installer")
                                {
                                    // Example: VersionValue 3 with DownloadVersionValue 4 triggers
                                    // an upgrade, while 4 and 4 means current, so the app is only
                                    // started; items with VersionValue 0 never get here.
                                    if (setupItem.VersionValue != setupItem.DownloadVersionValue)
                                    {
                                        if (_isUpgradeProcessing == false)
                                        {
                                            _isUpgradeProcessing = true;
                                            //process upgrade
                                            UpgradeApp(setupItem);
                                            // Saves the version fields UpgradeApp copied onto the
                                            // item; it runs whether or not the upgrade succeeded,
                                            // since UpgradeApp's result is not checked.
                                            ConfigManager.UpdateSetupConfig(setupConfig);
                                            _isUpgradeProcessing = false;
                                        }
                                    }
                                    else
                                    {
                                        //process start
                                        StartApp(setupItem);
                                    }
                                }
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so one failing item ends this pass for the
                // items after it without reaching the caller.
                LogHelper.Error(ex);
                return;
            }
            finally
            {
                _isUpgradeProcessing = false;
            }
        }

        /// <summary>
        /// Kills and relaunches each item that passes the same installer rule, running or not.
        /// Unlike UpgradeFileAndStartApps, it does not require the current process to be listed and
        /// has no try/catch, so a failure loading the config reaches the caller.
        /// </summary>
        public static void RestartStoppedApps()
        {
            LogHelper.Debug("UpgradeFileController.RestartStoppedApps Execute", "RestartStoppedApps");

            var setupConfig = ConfigManager.SetupConfig(true);
            if (setupConfig.SetupItems != null)
            {
                var curretProcessName = Process.GetCurrentProcess().ProcessName;
                foreach (var setupItem in setupConfig.SetupItems)
                {
                    if (setupItem.ProcessName != curretProcessName && setupItem.VersionValue != 0)
                    {
                        //Installer
                        if (curretProcessName == "Ralvario.Installer" || setupItem.ProcessName == "Ralvario.Installer")
                        {
                            CloseApp(setupItem);
                            StartApp(setupItem);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns true only when extraction succeeded; the item then takes the download version,
        /// name and current time, and the app is started. Nothing is saved here:
        /// UpgradeFileAndStartApps persists the item afterward.
        /// </summary>
        public static bool UpgradeApp(SetupConfig.SetupItemConfig setupItem)
        {
            try
            {
                LogHelper.Debug("UpgradeFileController.UpgradeApp Execute", "UpgradeApp");

                var setupConfig = ConfigManager.SetupConfig();
                if (UnZipAppSetupFile(setupItem))
                {
                    setupItem.LastUpgradeTime = DateUtils.NowTime;
                    setupItem.VersionValue = setupItem.DownloadVersionValue;
                    setupItem.VersionName = setupItem.DownloadVersionName;

                    StartApp(setupItem);

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Kills the app first so its files can be overwritten, ignoring CloseApp's result; with no
        /// zip for the download version name it returns false and leaves the installed version
        /// untouched.
        /// </summary>
        static bool UnZipAppSetupFile(SetupConfig.SetupItemConfig setupItem)
        {
            try
            {
                LogHelper.Debug("UpgradeFileController.UnZipAppSetupFile Execute", "UnZipAppSetupFile");

                CloseApp(setupItem);

                var zipPath = CommonConfig.GetZipFilePath(setupItem.ProcessName, setupItem.DownloadVersionName);
                var targetDirectory = CommonConfig.GetSetupDefaultDirectory(setupItem.ProcessName);

                if (File.Exists(zipPath) == false)
                    return false;

                // Files in the zip replace those of the installed version.
                using (var zip = ZipFile.OpenRead(zipPath))
                    foreach (var entry in zip.Entries.Where(x => x.Name != ""))
                    {
                        // Entries with an empty Name are directory entries and are filtered out;
                        // each file's folder is created from its relative FullName, so nested
                        // folders in the zip are rebuilt under the target.
                        var filePath = Path.Combine(targetDirectory, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        entry.ExtractToFile(filePath, true);
                    }
                // Reached only after every entry extracted; an exception mid-extraction is caught
                // below and the zip is kept for the next pass.
                File.Delete(zipPath);
                CopyCommonFiles(targetDirectory);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Only WINFORM and CONSOLE types are killed by process name; any other type returns false
        /// and stays running.
        /// </summary>
        static bool CloseApp(SetupConfig.SetupItemConfig setupItem)
        {
            try
            {
                LogHelper.Debug("UpgradeFileController.CloseApp Execute", "CloseApp");

                switch (setupItem.AppType)
                {
                    case SetupAppTypeEnum.WINFORM:
                    case SetupAppTypeEnum.CONSOLE:
                        ProcessHelper.KillProcess(setupItem.ProcessName);
                        break;
                    default:
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Win32 call StartApp uses to bring an already running app's main window forward.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// With no process of that name running, it launches AppStartFilePath, passing true for
        /// WINFORM and false for CONSOLE; other types return false. Otherwise it only switches to
        /// the first match's window, so repeated calls never start a second instance.
        /// </summary>
        public static bool StartApp(SetupConfig.SetupItemConfig setupItem)
        {
            try
            {
                LogHelper.Debug("UpgradeFileController.StartApp Execute", "StartApp");

                var processName = setupItem.ProcessName;
                Process[] processes = Process.GetProcesses().Where(pTest => pTest.ProcessName == processName).ToArray();
                if (processes.Count() == 0)
                {
                    switch (setupItem.AppType)
                    {
                        case SetupAppTypeEnum.WINFORM:
                            ProcessHelper.StartProcess(processName, setupItem.AppStartFilePath, true);
                            break;
                        case SetupAppTypeEnum.CONSOLE:
                            ProcessHelper.StartProcess(processName, setupItem.AppStartFilePath, false);
                            break;
                        default:
                            return false;
                    }
                }
                else
                {
                    SwitchToThisWindow(processes[0].MainWindowHandle, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Copies files whose names start with the checked prefix from the process's current
        /// directory into the target, skipping files already there. Errors are logged only, so
        /// UnZipAppSetupFile still returns true.
        /// </summary>
        static void CopyCommonFiles(string targetDirectory)
        {
            try
            {
                LogHelper.Debug("UpgradeFileController.CopyCommonFiles Execute", "CopyCommonFiles");

                var curDirInfo = new DirectoryInfo(Environment.CurrentDirectory);
                foreach (var fileItem in curDirInfo.GetFiles())
                {
                    if (fileItem.Name.StartsWith("DevExpress"))
                    {
                        var targetFilePath = Path.Combine(targetDirectory, fileItem.Name);
                        if (File.Exists(targetFilePath) == false)
                        {
                            File.Copy(fileItem.FullName, targetFilePath, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
