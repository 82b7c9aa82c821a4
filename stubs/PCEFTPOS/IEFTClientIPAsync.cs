// Small stand-in for the PC-EFTPOS TCP/IP client SDK, written for this project: the client calls the Linkly TCP/IP service makes.
using Ralvario.Quokka.Common.PCEFTPOS.Model;

namespace Ralvario.Quokka.Common.PCEFTPOS
{
    public interface IEFTClientIPAsync
    {
        bool IsConnected { get; }

        Task<bool> ConnectAsync(string hostName, int hostPort, bool useSSL);

        Task<bool> WriteRequestAsync(EFTRequest request);

        /// <summary>
        /// Waits for the next message from the terminal; cancelling the token ends the wait.
        /// </summary>
        Task<EFTResponse> ReadResponseAsync(CancellationToken cancellationToken);
    }
}
