/*
 * Refund request that adds amount text and a currency, defaulting to AUD, to the device request
 * fields.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrRefund
/// </summary>
[XmlRoot("Scr")]
public class RefundRequest : BaseDeviceRequest
{
	public string Amount { get; set; }
	public string Cur { get; set; } = "AUD";
}
