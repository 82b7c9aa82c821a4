using System;
using System.Threading;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Api
{
    public class Program
    {
        /// <summary>
        /// The host starts again for as long as a restart is requested. The pool is stopped once,
        /// after the last run. Any exception is printed and gives exit code 1.
        /// </summary>
        public static void Main(string[] args)
        {
            try
            {
                ApplicationManager applicationManager = ApplicationManager.Load();
                do
                {
                    applicationManager.Start();
                } while (applicationManager.Restarting);
                HostSqliteConnectPool.StopPool();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// The start of a desktop host: runs the server on url, reporting to runContainer, until
        /// the token is cancelled or Stop is called; a restart asked for meanwhile runs it again.
        /// </summary>
        public static void Run(string url, CancellationToken cancellationToken, IRunContainer runContainer)
        {
            // Set before Start, so that Run can notify the container of the configuration.
            RalvarioStartupTask.RunContainer = runContainer;
            ApplicationManager applicationManager = ApplicationManager.Load();
            // Cancelling the caller's token calls Stop. Disposing the registration after the loop
            // keeps a late cancellation from stopping a later run.
            using (cancellationToken.Register(Stop))
            {
                do
                {
                    applicationManager.Start(url);
                } while (applicationManager.Restarting && !cancellationToken.IsCancellationRequested);
            }
            HostSqliteConnectPool.StopPool();
        }

        public static void Stop()
        {
            ApplicationManager.Load().Stop();
        }
    }
}    
