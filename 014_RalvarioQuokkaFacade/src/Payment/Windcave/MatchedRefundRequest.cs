using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrRefund with Known Primary txn ref
/// </summary>
[XmlRoot("Scr")]
public class MatchedRefundRequest: RefundRequest
{
	/// <summary>
	/// Windcave reference of the original transaction that this refund is matched to.
	/// </summary>
	public string DpsTxnRef { get; set; }
}
