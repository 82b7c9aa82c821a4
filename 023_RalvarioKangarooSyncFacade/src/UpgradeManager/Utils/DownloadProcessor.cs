using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.LocalConfig;
using Ralvario.Infrastructure.Platform.Config;
using Ralvario.UpgradeManager.Models;

namespace Ralvario.UpgradeManager.Utils
{
    /// <summary>
    /// Downloads the setup zip of an installed app and hands it to UpgradeFileController, which
    /// unzips it into the app's folder, moves the version fields on and starts the app.
    /// </summary>
    public class DownloadProcessor
    {
        private readonly IUpdateNotifycation _notifycation;

        public DownloadProcessor(IUpdateNotifycation notifycation)
        {
            _notifycation = notifycation;
        }

        /// <summary>
        /// Refuses an app missing from the setup config and one that is still running, before
        /// anything is downloaded. Errors are logged and shown; Finish is always called.
        /// </summary>
        public void UpdateFile(AppTargetVersion appTargetVersion)
        {
            try
            {
                var processName = appTargetVersion.AppProcessName;
                var setupConfig = ConfigManager.SetupConfig();
                var setupItem = setupConfig.SetupItems?.FirstOrDefault(x => x.ProcessName == processName);
                if (setupItem == null)
                    _notifycation.ShowMessage($"{processName} is not installed.");
                else if (ProcessHelper.ProcessRunningCount(processName) > 0)
                    _notifycation.ShowMessage($"{processName} is running: close it, then upgrade again.");
                else
                {
                    Download(appTargetVersion.ZipDownloadUrl, CommonConfig.GetZipFilePath(processName, appTargetVersion.NewVersionName));
                    setupItem.DownloadVersionValue = int.Parse(appTargetVersion.NewVersionValue);
                    setupItem.DownloadVersionName = appTargetVersion.NewVersionName;
                    var upgraded = UpgradeFileController.UpgradeApp(setupItem);
                    // Saved either way: on failure the Download fields still name the zip left behind.
                    ConfigManager.UpdateSetupConfig(setupConfig);
                    if (!upgraded)
                        _notifycation.ShowMessage($"Upgrade of {processName} failed, see the log.");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                _notifycation.ShowMessage(ex.Message);
            }
            _notifycation.Finish();
        }

        void Download(string url, string zipPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
            var fileName = Path.GetFileName(zipPath);
            using (var client = new HttpClient())
            using (var response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
            {
                response.EnsureSuccessStatusCode();
                var total = response.Content.Headers.ContentLength ?? 0;
                using (var input = response.Content.ReadAsStreamAsync().Result)
                using (var output = File.Create(zipPath))
                {
                    var buffer = new byte[81920];
                    long done = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        if (total > 0)
                            _notifycation.DownloadProgressChanged(done * 100.0 / total, fileName);
                    }
                }
                // Without a length the progress is known only at the end.
                if (total <= 0)
                    _notifycation.DownloadProgressChanged(100, fileName);
            }
        }
    }
}
