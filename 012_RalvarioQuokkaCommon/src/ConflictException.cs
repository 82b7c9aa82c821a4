using System;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// The order changed since the caller read it; the API answers it with code 1409 and the
    /// message.
    /// </summary>
    public class ConflictException : Exception
    {
        public ConflictException(QuokkaMessageType messageType, params object[] args) : base(QuokkaMessage.GetMessage(messageType, args))
        {
        }
    }
}
