/*
 * Status reply of kind SignatureStatus, carrying receipt text and its width, with the width held
 * as a string.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public class SignatureStatusResponse : BaseStatusResponse
{
	public string RcptW { get; set; }
	public string Rcpt { get; set; }

	public override ResponseTypeEnum ResponseType
	{
		get { return ResponseTypeEnum.SignatureStatus; }
	}
}
