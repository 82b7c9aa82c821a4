/*
 * Pairs a token string with a DateTime at which it lapses.
 */
using System;

namespace Ralvario.Quokka.Facade.Payment.Mx51
{
    public class LinklyTokenManager
    {
        public string token { get; set; }

        public DateTime tokenInvaildTime { get; set; }
    }
}
