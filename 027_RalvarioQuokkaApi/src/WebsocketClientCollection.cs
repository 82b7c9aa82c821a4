/*
 * Lets any code in the process find a connected WebsocketClient by its client id, or every client
 * with a given machine id, from the moment it is added until it is removed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Api
{
    /// <summary>
    /// Process-wide registry of connected terminals, shared through a static list locked
    /// around add, remove and lookup.
    /// </summary>
    public class WebsocketClientCollection
    {
        /// <summary>
        /// The list is also the lock object; it is never reassigned, so every member locks the same
        /// instance.
        /// </summary>
        private static List<WebsocketClient> _clients = new List<WebsocketClient>();

        public static void Add(WebsocketClient client)
        {
            // Duplicates are not checked: a client added twice holds two entries, and each Remove
            // takes out only the first match.
            lock (_clients) _clients.Add(client);
        }

        public static void Remove(WebsocketClient client)
        {
            lock (_clients) _clients.Remove(client);
        }

        public static WebsocketClient Get(string clientId)
        {
            lock (_clients)
            {
                // Returns the first client with that id, or null when none matches.
                var client = _clients.FirstOrDefault(c => c.Id == clientId);
                return client;
            }
        }

        public static List<WebsocketClient> GetRoomClients(string MachineId)
        {
            lock (_clients)
            {
                var clients = _clients.Where(c => c.MachineId == MachineId);
                // ToList runs inside the lock, so callers get a copy they can iterate while other
                // threads add or remove; it is empty when no client has that machine id.
                return clients.ToList();
            }
        }
    }
}
