using System.Threading;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Api
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                ApplicationManager applicationManager = ApplicationManager.Load();
                do
                {
                    applicationManager.Start();
                } while (applicationManager.Restarting);
            }
            catch
            {

            }
        }

        public static void Run(string url, CancellationToken cancellationToken, IRunContainer runContainer)
        {



        }

        public static void Stop()
        {


        }
    }
}    
