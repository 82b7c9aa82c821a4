/*
 * Extension methods that connect a socket within a time limit, given either a host name or a list
 * of addresses. Both overloads start a BeginConnect and pass the result to AsyncConnect, which
 * waits on it for up to the timeout.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Hardware.Service
{
    public static class SocketExtensions
    {
        public static Boolean Connect(this Socket socket, string host, int port, TimeSpan timeout)
        {
            return socket.AsyncConnect(
                (s, a, o) => s.BeginConnect(host, port, a, o),
                timeout
            );
        }

        public static Boolean Connect(this Socket socket, IPAddress[] addresses, int port, TimeSpan timeout)
        {
            return socket.AsyncConnect(
                (s, a, o) => s.BeginConnect(addresses, port, a, o),
                timeout
            );
        }

        /// <summary>
        /// Returns true once the connect attempt completes within the timeout, whatever its
        /// outcome. EndConnect is not called on that path, so a refused connection shows up as a
        /// SocketException when the socket is next used, and the printer classes catch that.
        /// </summary>
        private static Boolean AsyncConnect(this Socket socket, Func<Socket, AsyncCallback, object, IAsyncResult> connect, TimeSpan timeout)
        {
            var ar = connect(socket, null, null);
            // On timeout, the socket is closed, EndConnect is called and every exception it raises
            // is swallowed, so the caller only sees false.
            if (!ar.AsyncWaitHandle.WaitOne(timeout))
            {
                try
                {
                    socket.Close();
                    socket.EndConnect(ar);
                }
                catch (ArgumentNullException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                catch (SocketException)
                {
                }
                catch (Exception)
                {
                }
                return false;
            }
            return true;
        }
    }
}
