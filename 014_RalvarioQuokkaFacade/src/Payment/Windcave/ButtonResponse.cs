/*
 * Reply to a button press, carrying a success flag and a response code, and reporting the Button
 * response kind.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrButton Response,PlsPressButton与TxnDone时返回的值
/// </summary>
[XmlRoot("Scr")]
public class ButtonResponse : BaseResponse
{
	public int Success { get; set; }
	public string RC { get; set; }

	public override ResponseTypeEnum ResponseType
	{
		get { return ResponseTypeEnum.Button; }
	}
}
