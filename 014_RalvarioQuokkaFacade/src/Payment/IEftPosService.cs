using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Payment.Mx51;

namespace Ralvario.Quokka.Facade.Payment;

/// <summary>
/// Card-terminal operations keyed by a client connection id; methods return void, and results are
/// reported back through the registered IResultObserver.
/// </summary>
public interface IEftPosService
{

    /// <summary>
    /// The observer receives every asynchronous result, so it should be added before pairing or
    /// transactions start.
    /// </summary>
    public void AddObserver(IResultObserver resultObserver);


    
    /// <summary>
    /// 配对
    /// </summary>
    public void Paired(string connectionId,EftMachinePair pairInfo);


    /// <summary>
    /// 配对返回的验证码确认
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="pairInfo"></param>
    public void PairingConfirmCode(string connectionId, EftMachinePair pairInfo);

    
    /// <summary>
    /// 配对取消
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="pairInfo"></param>
    public void PairingCancel(string connectionId, EftMachinePair pairInfo);


    /// <summary>
    /// 解除配对
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="posClient"></param>
    public void Unpair(string connectionId,EftMachinePair posClient);

    /// <summary>
    /// Result arrives through the observer, as with every other operation here.
    /// </summary>
    public void GetTerminalStatus(string connectionId, EftMachinePair posClient);
    
    /// <summary>
    /// 获取Terminal配置
    /// </summary>
    public void GetTerminalConfiguration(string connectionId,EftMachinePair posClient);
    
    /// <summary>
    /// 交易
    /// </summary>
    /// <param name="purchaseRequest"></param>
    /// <param name="posClient"></param>
    public void DoPurchase(string connectionId,EftPurchaseRequest purchaseRequest, EftMachinePair posClient);
    
    /// <summary>
    /// 退款
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="posRefId"></param>
    /// <param name="req"></param>
    /// <param name="posClient"></param>
    public void DoRefund(string connectionId,string posRefId, EftRefundReq req, EftMachinePair posClient);

    /// <summary>
    /// 签名 验签
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="posClient"></param>
    /// <param name="req"></param>
    /// <param name="accepted"></param>
    public void AcceptSignature(string connectionId,EftMachinePair posClient,EftSignReq req,
        bool accepted);

    /// <summary>
    /// 取消交易
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="posClient"></param>
    public void CancelTransaction(string connectionId,EftMachinePair posClient);

    /// <summary>
    /// 打印小票
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="reprintReceiptReq"></param>
    public void DoReprintReceipt(string connectionId, EftReprintReceiptRequest reprintReceiptReq, EftMachinePair posClient);
    
    /// <summary>
    /// 按钮请求
    /// </summary>
    /// <param name="connectionId"></param>
    /// <param name="posClient"></param>
    /// <param name="req"></param>
    public void ButtonRequest(string connectionId, EftMachinePair posClient,EftButtonReq req);
}
