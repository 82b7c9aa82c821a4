using System;
using System.Threading;
using Ralvario.Quokka.Common.Properties;

namespace Ralvario.Quokka.Common.Config
{
    public class QuokkaMessage
    {
        public static string GetMessage(QuokkaMessageType messageType, params object[] args)
        {
            // The enum member's name is the resource key for the current UI culture.
            string message = Resource.ResourceManager.GetString(Enum.GetName(typeof(QuokkaMessageType), messageType), Thread.CurrentThread.CurrentUICulture);
            if (string.IsNullOrEmpty(message))
            {
                return messageType.ToString();
            }
            return string.Format(message, args);
        }
    }
}
