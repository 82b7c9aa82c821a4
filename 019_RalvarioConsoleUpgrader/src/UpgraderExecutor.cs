/*
 * Turns four string arguments into an upgrade request, checks it, and hands it to a download
 * processor that reports back through this class's progress, message and finish callbacks, which
 * print to the console. The progress and message callbacks share _percent and lastProgress so the
 * percentage is rewritten in place on one console line.
 */
using System;
using Ralvario.UpgradeManager.Models;
using Ralvario.UpgradeManager.Utils;

namespace Ralvario.ConsoleUpgrader
{
    public class UpgraderExecutor: IUpdateNotifycation
    {
        DownloadProcessor _downloadProcessor;

        private string[] _applicationArgs { get; set; }

        private AppTargetVersion _appRequest { get; set; }

        /// <summary>
        /// Holds the last percentage printed; an update that is not more than 0.3 above it is
        /// skipped unless it is exactly 100.
        /// </summary>
        private double _percent = 0;
        public void Excute(string[] args)
        {
            _applicationArgs = args;
            if (!InitializeAppVersionRequest())
            {
                return;
            }

            if (_downloadProcessor == null)
            {
                _downloadProcessor = new DownloadProcessor(this);
            }

            Console.WriteLine("Start upgrade...");
            _downloadProcessor.UpdateFile(_appRequest);

            
        }

        private bool InitializeAppVersionRequest()
        {
            if (_applicationArgs != null
                && _applicationArgs.Length >= 4)
            {
                // Positions 0 to 3 must be process name, version value, version name and zip URL,
                // and any further arguments are ignored.
                _appRequest = new AppTargetVersion()
                {
                    AppProcessName = _applicationArgs[0],
                    NewVersionValue = _applicationArgs[1],
                    NewVersionName = _applicationArgs[2],
                    ZipDownloadUrl = _applicationArgs[3],
                };
                return _appRequest.IsAvalible();
            }
            return false;
        }

        string lastProgress = "";
        public void DownloadProgressChanged(double percent, string fileName)
        {
            if (percent> (_percent + 0.3) || percent == 100)
            {
                if ((int)_percent <= 100)
                {
                    if (lastProgress == "")
                    {
                        lastProgress = $"Download {fileName}:";
                        Console.Write(lastProgress);
                    }
                    // Puts the cursor one column past the label so each new value overwrites the
                    // last on the same line, e.g. 12.50% is replaced by 45.10%.
                    Console.SetCursorPosition(lastProgress.Length + 1, Console.CursorTop);
                    Console.Write("{0}%", percent.ToString("f2"));
                }
               

                _percent = percent;
            }
        }

        public void ShowMessage(string message)
        {
            if ((int)_percent <= 100)
            {
                // Clearing the label makes the next progress update write a fresh label after this
                // message.
                lastProgress = "";
                Console.WriteLine(" ");
                Console.WriteLine(message);
            }
        }

        public void Finish()
        {
            Console.WriteLine("finishd.");
        }
    }
}
