/*
 * Transaction request adding success and failure URLs, amount and cash amount as two-decimal
 * strings defaulting to 0.00, and a currency defaulting to AUD.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrTransaction 
/// </summary>
[XmlRoot("Scr")]
public class TransactionRequest : BaseDeviceRequest
{
	public string UrlSuccess { get; set; }
	public string UrlFail { get; set; }
	[Required]
	public string Amount { get; set; } = "0.00";
	public string AmountCash { get; set; } = "0.00";
	[Required]
	public string Cur { get; set; } = "AUD";
}
