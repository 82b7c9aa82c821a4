using System.Xml.Serialization;
using static Ralvario.Quokka.Common.Utils.FormatUtils;

namespace Ralvario.Quokka.Facade.Payment.Windcave;

/// <summary>
/// 最终完成的结果
/// </summary>
[XmlRoot("Scr")]
public class FinalStatusResponse : BaseStatusResponse
{
	/// <summary>
	/// RcptW is the receipt width in characters; Rcpt is the raw receipt text.
	/// </summary>
	public int RcptW { get; set; }
	public string Rcpt { get; set; }

	public FinalStatusResult Result { get; set; }

	public override ResponseTypeEnum ResponseType
	{
		get { return ResponseTypeEnum.FinalStatus; }
	}

	/// <summary>
	/// Approved only when the response is complete and the result's AP is "1". A missing Result
	/// always counts as not approved.
	/// </summary>
	public bool TransactionIsApproved()
    {
        return Complete == 1 && Result != null && Result.AP == "1";
    }

    /// <summary>
    /// Used only on status lookups, to decide whether an existing reference must be started again
    /// as a new transaction.
    /// </summary>
    public bool TransactionIsNotExist()
    {
        return Complete == 1 && Result != null && Result.RC == "PJ";
    }

    /// <summary>
    /// Wraps the receipt to RcptW columns when both are present; otherwise returns Rcpt unchanged,
    /// which may be null.
    /// </summary>
    public string GetFomartRcpt()
    {
        if (!string.IsNullOrWhiteSpace(Rcpt) && RcptW > 0)
        {
            return WrapLine(Rcpt, RcptW);
        }

        return Rcpt;
    }
}

/// <summary>
/// Result block of a completed transaction. All values are kept as the strings Windcave sends.
/// </summary>
public class FinalStatusResult
{
	/// <summary>
	/// Approval Code
	/// </summary>
	public string AC { get; set; }

	/// <summary>
	/// Transaction approved (1/0)
	/// </summary>
	public string AP { get; set; }

	/// <summary>
	/// Cardholder name (if present)
	/// </summary>
	public string CN { get; set; }

	/// <summary>
	/// Card type
	/// </summary>
	public string CT { get; set; }

	/// <summary>
	/// Date string in POS's timezone
	/// </summary>
	public string DS { get; set; }

	/// <summary>
	/// Timezone of ds. Eg +1200, -0500 etc
	/// </summary>
	public string DS_TZ { get; set; }

	/// <summary>
	/// DPS API date string in GMT. Uses format yyy-MM-dd hh:mm:ss
	/// </summary>
	public string DT { get; set; }

	/// <summary>
	/// DPS API timezone for date string in GMT. Will be GMT for our TXN API
	/// </summary>
	public string DT_TZ { get; set; }

	/// <summary>
	/// PIN 验证 , if card has PIN
	/// </summary>
	public string PIX { get; set; }

	/// <summary>
	/// Retailer ID number as specified by Visa, taken from acquirers message
	/// </summary>
	public string RID { get; set; }

	/// <summary>
	/// Retrieval Reference Number, taken from acquirers message
	/// </summary>
	public string RRN { get; set; }

	/// <summary>
	/// Signature verified =1, not verified, or sig not required=0
	/// SignatureVerified 值为（2 required but not done ）
	/// </summary>
	public string ST { get; set; }

	/// <summary>
	/// Transaction reference of the EFTPOS. This number can be displayed to the cardholder as a
	/// reference number
	/// </summary>
	public string TR { get; set; }

	/// <summary>
	/// EBXML"://www.paymentexpress.com/Service/WebService/2.00/DatabaseId/{0}
	/// </summary>
	public string DBID { get; set; }

	/// <summary>
	/// 响应代码，命令是否得到执行
	/// </summary>
	public string RC { get; set; }

	/// <summary>
	/// 响应文字描述，如果失败则有文字
	/// </summary>
	public string RT { get; set; }

	/// <summary>
	/// 响应文字描述，如果失败则有文字
	/// </summary>
	public string RTT { get; set; }

	/// <summary>
	/// 金额
	/// </summary>
	public string AmtA { get; set; }
}
