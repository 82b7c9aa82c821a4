/*
 * Kinds of Windcave response; None is the zero default.
 */
namespace Ralvario.Quokka.Facade.Payment.Windcave;

public enum ResponseTypeEnum
{
    None,
    Button,
    FinalStatus,
    ProcessingStatus,
    SignatureStatus,
    TransactionStatus,
    Receipt
}
