using System;

namespace Ralvario.Quokka.Common
{
    /// <summary>
    /// An error for the user that carries its own response code and data; the API answers it
    /// with both and the message.
    /// </summary>
    public class MessageDataException : Exception
    {
        public string code { get; }

        public object data { get; }

        public MessageDataException(string code, string message, object data) : base(message)
        {
            this.code = code;
            this.data = data;
        }
    }
}
