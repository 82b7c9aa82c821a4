using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrRefund with Unknown Primary txn ref
/// </summary>
[XmlRoot("Scr")]
public class UnmatchedRefundRequest: RefundRequest
{
}
