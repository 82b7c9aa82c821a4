/*
 * Bundles a payment command with the optional requests that may go with it, an EFT transaction
 * record, a member fund activity and a gift card activation, plus a split-checkout flag and a type
 * code.
 */
using Ralvario.Quokka.Facade.Request.GiftCard;
using Ralvario.Quokka.Order.Service.Commands;

namespace Ralvario.Quokka.Facade.Request
{
    public class EFTPOSPayCommandReq
    {
        public bool SplitCheckout { get; set; }
        public int type { get; set; }
        public EftTransactionActiveReq EftTransactionActiveReq { get; set; }
        public MemberFundActivityReq MemberFundActivityReq { get; set; }
        public EFTPOSPayCommand PayCommand { get; set; }
        public PosGiftCardActivationPosReq PosGiftCardActivationPosReq { get; set; }
    }
}
