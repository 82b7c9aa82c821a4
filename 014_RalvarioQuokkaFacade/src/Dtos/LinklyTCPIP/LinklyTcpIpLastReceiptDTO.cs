/*
 * Holds the reply to a last-receipt request over Linkly TCP/IP and joins its receipt lines into
 * one printable string.
 */
using System.Text;

namespace Ralvario.Quokka.Facade.Dtos.LinklyTCPIP;

public class LinklyTcpIpLastReceiptDTO
{
    /// <summary>
    /// 商户编码
    /// </summary>
    public string Merchant { get; set; } = "00";
    /// <summary>
    /// 响应代码
    /// </summary>
    public string ResponseCode { get; set; } = "";
    /// <summary>
    /// 响应文字说明
    /// </summary>
    public string ResponseText { get; set; } = "";
    /// <summary>
    /// 收据文字正文内容
    /// 
    /// ==========MERCHANT==========
    /// </summary>
    public string[] ReceiptText { get; set; } = new[] { "" };
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool Success { get; set; }

    /// <summary>
    /// Skips empty lines and ends each kept line with a newline, so { "A", "", "B" } gives "A",
    /// newline, "B", newline. With the default one-empty-line array, the result is an empty string.
    /// </summary>
    public string GetReceiptText()
    {
        StringBuilder str = new StringBuilder();

        foreach (string receiptStr in ReceiptText)
        {
            if (receiptStr.Length > 0)
            {
                str.AppendLine(receiptStr);
            }
        }

        return str.ToString();
    }
}
