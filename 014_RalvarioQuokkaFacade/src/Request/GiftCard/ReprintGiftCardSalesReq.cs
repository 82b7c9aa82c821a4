/*
 * Request data holding a card ID and a machine ID.
 */
namespace Ralvario.Quokka.Facade.Request.GiftCard
{
    public class ReprintGiftCardSalesReq
    {
        public string CardId { get; set; }
        public string MachineId { get; set; }
    }
}
