using System.Xml.Serialization;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// ScrReceipt，获取小票返回的值
/// </summary>
[XmlRoot("Scr")]
public class ReceiptResponse : BaseResponse
{
    /// <summary>
	/// Receipt Width
	/// </summary>
	public int RcptW { get; set; }

    /// <summary>
    /// ReceiptText，CWI only. Replacement for Receipt
    /// </summary>
    public string Rcpt { get; set; }

	/// <summary>
	/// Receipt-only response; RcptW and Rcpt match those on FinalStatusResponse.
	/// </summary>
	public override ResponseTypeEnum ResponseType
	{
		get { return ResponseTypeEnum.Receipt; }
	}
}
