/*
 * Declares synchronous calls to a remote Windcave service: purchase, matched and unmatched refund,
 * status query, button press and last receipt. Each call takes a request plus merchant metadata,
 * and every call except the button press returns a final-status response.
 */
namespace Ralvario.Quokka.Facade.Payment.Windcave;

public interface IWindcaveRemoteService
{
    /// <summary>
    /// 购物
    /// </summary>
    public FinalStatusResponse Transaction(TransactionRequest request, MerchantMeta merchantMeta);
    
    /// <summary>
    /// 退款（匹配）
    /// </summary>
    public FinalStatusResponse MatchedRefund(MatchedRefundRequest request, MerchantMeta merchantMeta);

    public FinalStatusResponse UnmatchedRefund(UnmatchedRefundRequest request, MerchantMeta merchantMeta);
    
    public FinalStatusResponse QueryStatus(StatusRequest request, MerchantMeta merchantMeta);
    
    public ButtonResponse ButtonPressed(ButtonRequest request, MerchantMeta merchantMeta);
    
    public FinalStatusResponse GetLastReceipt(ReceiptRequest request, MerchantMeta merchantMeta);
}
