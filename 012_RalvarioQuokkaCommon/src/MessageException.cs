using System;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// An error whose message is meant for the user; the API answers it with code 1001 and the
    /// message.
    /// </summary>
    public class MessageException : Exception
    {
        public MessageException(string message) : base(message)
        {
        }

        public MessageException(QuokkaMessageType messageType, params object[] args) : base(QuokkaMessage.GetMessage(messageType, args))
        {
        }
    }
}
