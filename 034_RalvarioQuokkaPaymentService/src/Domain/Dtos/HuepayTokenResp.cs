/*
 * Access token returned by Huepay, together with its expiresIn lifetime as an integer.
 */
namespace Ralvario.Quokka.Payment.Service.Domain.Dtos
{
    public class HuepayTokenResp
    {
        public string token { get; set; }

        public int expiresIn { get; set; }
    }
}
