/*
 * Status reply of kind TransactionStatus, adding nothing to the shared status fields.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public class TransactionStatusResponse : BaseStatusResponse
{
	public override ResponseTypeEnum ResponseType
	{
		get { return ResponseTypeEnum.TransactionStatus; }
	}
}
