/*
 * Plain socket reply holding a command code and message text.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class SocketResp
    {
        public string CommandCode { get; set; }

        public string Message { get; set; }
       
    }
}
