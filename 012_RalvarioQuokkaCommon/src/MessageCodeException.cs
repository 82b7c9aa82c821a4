using System;

namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// An error for the user that carries its own response code; the API answers it with that
    /// code and the message.
    /// </summary>
    public class MessageCodeException : Exception
    {
        public string code { get; }

        public MessageCodeException(string code, string message) : base(message)
        {
            this.code = code;
        }
    }
}
