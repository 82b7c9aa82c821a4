/*
 * Common reply shape: each subclass reports its own kind, alongside transaction type and
 * reference.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public abstract class BaseResponse
{
	public abstract ResponseTypeEnum ResponseType { get; }
	public string TxnType { get; set; }
	public string TxnRef { get; set; }
}
