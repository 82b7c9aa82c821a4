namespace Ralvario.Quokka.Facade.Dtos.LinklyTCPIP;

/// <summary>
/// A finished Linkly TCP/IP transaction as the terminal reported it (copied by name from its
/// transaction or last-transaction response). Amounts are in dollars; ResponseCode "00" is
/// approved.
/// </summary>
public class LinklyTcpIpTransactionDTO
{
    public string TxnRef { get; set; } = "";

    public decimal AmtPurchase { get; set; }

    public decimal AmtTip { get; set; }

    public string CardType { get; set; } = "";

    public int CardName { get; set; }

    public bool Success { get; set; }

    public string ResponseCode { get; set; } = "";

    public string ResponseText { get; set; } = "";
}
