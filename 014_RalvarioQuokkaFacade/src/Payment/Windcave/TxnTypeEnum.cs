/*
 * Kinds of Windcave request; Purchase is the zero default.
 */
namespace Ralvario.Quokka.Facade.Payment.Windcave;

public enum TxnTypeEnum
{
    Purchase,
    Auth,
    Status,
    Refund,
    UI,
    Receipt
}
