using System;
using System.Threading;
using Ralvario.Quokka.Api;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.LocalServer
{
    /// <summary>
    /// The shortest desktop host of the server: loads the settings, runs the server on the
    /// profile's address until Ctrl+C, and reports on the console.
    /// </summary>
    public class Program : IRunContainer
    {
        public static void Main(string[] args)
        {
            DesktopSettingLoader.InitSettingFromXmlConfig();
            using var cancel = new CancellationTokenSource();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; cancel.Cancel(); };
            Api.Program.Run(QuokkaStaticConfig.HttplistenPrefixes, cancel.Token, new Program());
        }

        public void ShowMessage(string msg) => Console.WriteLine(msg);

        public void ShowError(string msg) => Console.Error.WriteLine(msg);

        public void SeviceStatusChanged() => Console.WriteLine(QuokkaStaticConfig.HttpIsListening ? "Server is listening." : "Server is stopped.");

        public void OnConfigChanged() => Console.WriteLine("Server started on " + QuokkaStaticConfig.HttplistenPrefixes);
    }
}
