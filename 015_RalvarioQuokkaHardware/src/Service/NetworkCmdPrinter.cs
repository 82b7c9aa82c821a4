/*
 * Sends the byte stream produced by an EscCommand to a network printer over a single TCP
 * connection, opened through SocketExtensions.Connect with a five-second limit. The bytes are
 * written in pieces of up to 2048 bytes with a 50 ms pause after each, and the socket is closed
 * after a further 200 ms.
 */
using System;
using System.Net.Sockets;
using Ralvario.Quokka.Hardware.Commands;
using Ralvario.Infrastructure.Common.Helper;
using System.Threading;

namespace Ralvario.Quokka.Hardware.Service
{
    public class NetworkCmdPrinter
    {
        private static NetworkCmdPrinter m_instance = new NetworkCmdPrinter();

        public static NetworkCmdPrinter Instance()
        {
            return m_instance;
        }

        /// <summary>
        /// Success means the socket accepted at least one byte. An empty byte array sends nothing
        /// and yields Fail with an empty message.
        /// </summary>
        public PrintProcessResultEnum ExcutePrint(string ip, int port, EscCommand escCommand, int copies, out string message)
        {
            message = "";

            try
            {
                var bytes = escCommand.GetPrintBytes(copies);

                var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                // Turns off Nagle's algorithm, so each piece is sent at once instead of being held
                // back to merge with the next.
                client.NoDelay = true;
                if (SocketExtensions.Connect(client, ip, port, new TimeSpan(0, 0, 5)))
                {
                    int n = 0;
                    int bufferSize = 2048;
                    // A payload under 2048 bytes shrinks the piece size to the payload, so the
                    // loop runs once. A 5000-byte payload goes out as 2048, 2048 and 904 bytes.
                    if (bufferSize >= bytes.Length)
                    {
                        bufferSize = bytes.Length;
                    }
                    for (int i = 0; i < bytes.Length; i += bufferSize)
                    {
                        if ((i + bufferSize) > bytes.Length)
                        {
                            bufferSize = bytes.Length - i;
                        }
                        n += client.Send(bytes, i, bufferSize, SocketFlags.None);
                        Thread.Sleep(50);
                    }
                    Thread.Sleep(200);
                    client.Close();
                    if (n > 0)
                    {
                        return PrintProcessResultEnum.Success;
                    }
                    return PrintProcessResultEnum.Fail;
                }
                else
                {
                    message = "Connection fail";
                    client.Close();
                    return PrintProcessResultEnum.Fail;
                }

            }
            catch (SocketException ex)
            {
                message = "Connection fail.";
                LogHelper.Error(ex.Message, ex);
                return PrintProcessResultEnum.Fail;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                LogHelper.Error(ex.Message, ex);
                return PrintProcessResultEnum.Fail;
            }
        }
    }
}
