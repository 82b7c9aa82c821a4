/*
 * Receipt request that adds a duplicate flag and a required receipt type to the common request
 * fields.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrReceipt
/// </summary>
[XmlRoot("Scr")]
public class ReceiptRequest : BaseRequest
{
	public int DuplicateFlag { get; set; }

	[Required]
	public int ReceiptType { get; set; }
}
