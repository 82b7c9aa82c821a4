/*
 * Terminal states during a Windcave transaction, numbered one to eight from idle to result
 * display; zero matches no member, so a default value is unnamed.
 */
using System.ComponentModel;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

public enum TxnStatusIdEnum
{
    [Description("Idle")]
    Idle = 1,
    [Description("Present Or InsertCard")]
    PresentOrInsertCard = 2,
    [Description("Select Account")]
    SelectAccount = 3,
    [Description("Select App")]
    SelectApp = 4,
    [Description("Enter Pin")]
    EnterPin = 5,
    [Description("Processing")]
    Processing = 6,
    [Description("Verifying Signature")]
    VerifyingSignature = 7,
    [Description("Display Result")]
    DisplayResult = 8 
}
