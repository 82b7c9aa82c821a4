// One session of the Linkly cloud POS stand-in: the transaction asked for, where its terminal events
// go, the key the POS presses and, once finished, the result.
using System.Text.Json.Nodes;

namespace PaymentServices
{
    public class LinklySession
    {
        public LinklySession(string secret, JsonObject request, string notifyUri)
        {
            Secret = secret;
            Request = request;
            NotifyUri = notifyUri;
        }

        public string Secret { get; }

        public JsonObject Request { get; }

        public string NotifyUri { get; }

        /// <summary>
        /// The next key the POS sends: 0 cancels, 1 accepts a signature, 2 declines it.
        /// </summary>
        public TaskCompletionSource<string> Key { get; } = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>
        /// Null while the terminal is busy with the transaction.
        /// </summary>
        public JsonObject Result { get; set; }
    }
}
