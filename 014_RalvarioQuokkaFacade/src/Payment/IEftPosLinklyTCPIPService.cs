/*
 * Extends the EFT POS service with an asynchronous connect by IP and port.
 */
using Ralvario.Quokka.Facade.Request;


namespace Ralvario.Quokka.Facade.Payment;

public interface IEftPosLinklyTCPIPService : IEftPosService
{
    public Task<bool> Connect(string ip,int port);   
}
