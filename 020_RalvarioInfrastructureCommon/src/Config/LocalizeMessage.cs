/*
 * Turns a message enum value into text in the current UI culture, looking up a resource named
 * after the enum member and filling its placeholders from args.
 */
using System;
using System.Resources;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using Ralvario.Infrastructure.Common.Properties;

namespace Ralvario.Infrastructure.Common.Config
{
    public class LocalizeMessage
    {
        public static string GetMessage(LocalizeMessageType messageType,params object[] args)
        {
            if(messageType == LocalizeMessageType.None)
            {
                return "";
            }

            String res = Enum.GetName(typeof(LocalizeMessageType), messageType);


            string message = Resource.ResourceManager.GetString(res, Thread.CurrentThread.CurrentUICulture);

            // A missing or empty resource falls back to the enum member name, unformatted.
            if(string.IsNullOrEmpty(message))
            {
                return messageType.ToString();
            }

            return string.Format(message, args);
        }
    }
}
