/*
 * Numbers the sales channels used with price tables, starting at 1, with None set apart at 1000.
 */
namespace Ralvario.Quokka.Product.Service.Domain.Enums
{
    public enum PriceTableChannelEnum
    {
        RalvarioPOS = 1,
        RalvarioKiosk = 2,
        RalvarioTO = 3,
        Online_Order = 4,
        QR_Code = 5,

        Deliverect = 6,
        Ubereats = 7,
        Panda = 8,
        None = 1000
    }
}
