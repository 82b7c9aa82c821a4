/*
 * Fields every Windcave request carries under the Scr root: station, transaction type and
 * transaction reference.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public abstract class BaseRequest
{
	[Required]
	public string Station { get; set; }

	[Required]
	public string TxnType { get; set; }

	[Required]
	public string TxnRef { get; set; }
}
