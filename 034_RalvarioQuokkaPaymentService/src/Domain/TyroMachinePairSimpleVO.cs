/*
 * Reduced view of a machine pairing that holds only the merchant and terminal ids and the
 * integration key.
 */
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Payment.Service.Domain
{
    public class TyroMachinePairSimpleVO
    {
        public int MerID { get; set; }

        public int TerminalID { get; set; }

        public string IntegrationKey { get; set; }
    }
}
