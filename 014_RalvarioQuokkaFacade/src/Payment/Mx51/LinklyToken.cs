/*
 * Holds the token string, an integer expirySeconds, and the refresh expiry as a string.
 */
namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class LinklyToken
    {
        public string token { get; set; }

        public int expirySeconds { get; set; }

        public string tokenRefreshExpirySeconds { get; set; }
    }
}
