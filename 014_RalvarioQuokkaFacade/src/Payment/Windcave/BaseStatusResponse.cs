/*
 * Status fields shared by terminal replies, with display lines and button labels; only a Complete
 * value of exactly 1 counts as finished.
 */
using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

[XmlRoot("Scr")]
public abstract class BaseStatusResponse : BaseResponse
{
	public int StatusId { get; set; }
	public int TxnStatusId { get; set; }
	public int Complete { get; set; }
	public string ReCo { get; set; }
	public string Tmo { get; set; }
	public string DL1 { get; set; }
	public string DL2 { get; set; }
	public string B1 { get; set; }
	public string B2 { get; set; }

	public bool TransactionIsComplete()
    {
		return Complete == 1;
    }
}
