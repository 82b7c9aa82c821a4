/*
 * Hosts the web server in-process and lets it be stopped and restarted from elsewhere. Load hands
 * out one shared instance, and Start loads the profile, creates a new process token source in
 * QuokkaStaticConfig and calls Run, which blocks while the host runs. Run stores the listen URL in
 * QuokkaStaticConfig before CreateHostBuilder reads it, then publishes the SignalR hub context for
 * EftHub. Stop halts startup tasks, cancels the Quartz token and asks the host to stop; Restart
 * also raises the flag that callers loop on and clears both token sources.
 */
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.IO;
using System.Threading;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common.Config;
using System.Diagnostics;

namespace Ralvario.Quokka.Api
{
    public class ApplicationManager
    {
        /// <summary>
        /// Created lazily by Load on first use; there is no lock around the creation.
        /// </summary>
        private static ApplicationManager _appManager;
        /// <summary>
        /// Makes Start return at once while a host is running, and makes Stop skip its shutdown
        /// steps when none is.
        /// </summary>
        private bool _running;
        /// <summary>
        /// Set by Restart and cleared by Start; callers keep calling Start while Restarting is
        /// true.
        /// </summary>
        private bool _restart;
        /// <summary>
        /// The most recently built host, kept so that Stop can ask it to stop from another thread.
        /// </summary>
        private IHost _host;

        public bool Restarting { get { return _restart; } }

        public ApplicationManager()
        {
            _running = false;
            _restart = false;
        }

        public static ApplicationManager Load()
        {
            if (_appManager == null)
                _appManager = new ApplicationManager();
            return _appManager;
        }

        /// <summary>
        /// Runs the server until it stops; url, when given, replaces the listen address of the
        /// profile.
        /// </summary>
        public void Start(string url = null)
        {
            // A second call returns without blocking, so a caller's loop ends unless Restarting is
            // true.
            if (_running)
                return;

            Trace.Listeners.Add(new ConsoleTraceListener());

            ProfileSetting profileSetting = this.LoadProfileSetting();
            if (profileSetting == null)
            {
                this.ShowMessage("Please configure listener url.");
            }

            // A new source for each start; Run checks this token after the host stops to decide
            // whether to restart.
            QuokkaStaticConfig.ProcessTokenSource = new CancellationTokenSource();

            QuokkaStaticConfig.ProcessTokenSource.Token.ThrowIfCancellationRequested();

            _running = true;

            _restart = false;

            Run(url ?? profileSetting?.HttplistenPrefixes, QuokkaStaticConfig.ProcessTokenSource.Token);
        }

        public void Run(string url, CancellationToken cancellationToken)
        {
            QuokkaStaticConfig.HttplistenPrefixes = url;

            IHost host = null;

            host = CreateHostBuilder(new string[] { }).Build();
            _host = host;

            // Held in a static so code outside a hub call, such as EftHub.OnPayNotifyResponse, can
            // push messages to clients.
            Models.HuContextManager.HubContext = (Microsoft.AspNetCore.SignalR.IHubContext<EftHub>)host.Services.GetService(typeof(Microsoft.AspNetCore.SignalR.IHubContext<EftHub>));

            // Set only when a desktop host started the server through Program.Run.
            if (RalvarioStartupTask.RunContainer != null)
            {
                RalvarioStartupTask.RunContainer.OnConfigChanged();
            }

            // Blocks the calling thread until the host shuts down, either because the token is
            // cancelled or because Stop called StopAsync.
            host.RunAsync(cancellationToken).Wait();

            // A stop through Stop alone leaves the token uncancelled, so Run simply returns; a
            // cancelled token tears down through Restart and starts again here.
            if (cancellationToken.IsCancellationRequested)
            {
                this.Restart();
                do
                {
                    this.Start();
                } while (this.Restarting);
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureAppConfiguration((context, configBuiler) =>
                {
                    configBuiler.AddJsonFile("appsettings.json", optional: true, reloadOnChange: false);
                })
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    if (!string.IsNullOrWhiteSpace(QuokkaStaticConfig.HttplistenPrefixes))
                    {
                        var address = QuokkaStaticConfig.HttplistenPrefixes.Replace("https://", "").Replace("http://", "");
                        var index = address.LastIndexOf(":");
                        if (index != -1)
                        {
                            var port = address.Substring(index + 1).Replace("/", "");
                            if (int.TryParse(port, out _))
                                webBuilder.UseUrls("http://*:" + port);
                            else
                                webBuilder.UseUrls("http://*");
                        }
                        else
                        {
                            webBuilder.UseUrls("http://*");
                        }
                    }
                    else
                    {
                        webBuilder.UseUrls("http://*:8080");
                    }

                    webBuilder
                    .UseStartup<Startup>()
                    .UseWebRoot(Path.Combine(AppContext.BaseDirectory, "wwwroot"))
                    .UseContentRoot(AppContext.BaseDirectory)
                    .UseKestrel(options =>
                    {
                        // Kestrel drops connections whose request or response data rate stays
                        // below 100 bytes per second after a 10-second grace period.
                        options.Limits.MinRequestBodyDataRate =
                            new MinDataRate(bytesPerSecond: 100, gracePeriod: TimeSpan.FromSeconds(10));
                        options.Limits.MinResponseDataRate =
                            new MinDataRate(bytesPerSecond: 100, gracePeriod: TimeSpan.FromSeconds(10));
                    });
                });

        /// <summary>
        /// Never returns null: it substitutes new empty settings objects when none are stored.
        /// </summary>
        private ProfileSetting LoadProfileSetting()
        {
            var quokkaSetting = QuokkaProfileSetting.Load();
            if (quokkaSetting == null)
                quokkaSetting = new QuokkaProfileSetting();
            if (quokkaSetting.ProfileSetting == null)
                quokkaSetting.ProfileSetting = new ProfileSetting();
            return quokkaSetting.ProfileSetting;
        }

        public void ShowMessage(string text)
        {
            Trace.WriteLine(text);
        }

        public void Stop()
        {
            try
            {
                // Runs before the running check, so it happens even when no host is running; any
                // exception it throws is ignored.
                Ralvario.Quokka.Facade.Settings.OrgSettingManager.InitBranchContexts();
            }
            catch
            {

            }

            if (!_running)
                return;

            LogHelper.Info("手动关闭host");

            RalvarioStartupTask.StopTasks();

            //取消
            if (QuokkaStaticConfig.QuartzProcessTokenSource != null)
                QuokkaStaticConfig.QuartzProcessTokenSource.Cancel();

            // Not awaited: a request that asks for the stop finishes first, then Run returns.
            _host?.StopAsync();

            _running = false;
        }

        /// <summary>
        /// Clearing the token sources after Stop makes the next Start create a fresh
        /// ProcessTokenSource.
        /// </summary>
        public void Restart()
        {
            this.Stop();
            _restart = true;

            QuokkaStaticConfig.ProcessTokenSource = null;
            QuokkaStaticConfig.QuartzProcessTokenSource = null;
        }
    }
}
