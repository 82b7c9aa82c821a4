/*
 * Windcave progress stages numbered one to six in order; zero has no member, so a default value
 * matches none. Descriptions hold the display text.
 */
using System.ComponentModel;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

public enum StatusIdEnum
{
    [Description("Initiating")]
    Initiating = 1,
    [Description("Transaction Started")]
    TransactionStarted = 2,
    [Description("Transaction Started 2")]
    TransactionStarted2 = 3,
    [Description("Processing")]
    Processing = 4,
    [Description("Authenticating")]
    Authenticating = 5,
    [Description("Transaction Completed")]
    TransactionCompleted = 6
}
