using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Facade.Request;

namespace Ralvario.Quokka.Facade.Payment;

/// <summary>
/// Callback target for terminal services: pushes messages to a client connection and persists
/// pairing, transaction and receipt outcomes.
/// </summary>
public interface IResultObserver
{
    /// <summary>
    /// msgType tells the client how to interpret message; both go to the connection given.
    /// </summary>
    public void SendMessageToClient(string connectionId, string msgType, string message);
    
    /// <summary>
    /// 配对完成 通知观察者
    /// </summary>
    /// <param name="eftPairReq"></param>
    public void PairCompleted(EftPairReq eftPairReq);
    

    /// <summary>
    /// 解除配对完成置观察者
    /// </summary>
    /// <param name="machineID"></param>
    /// <param name="Seq"></param>
    public void UnpairCompleted(string machineID,int Seq);
    
    
    /// <summary>
    /// 购买完成 通知观察者
    /// </summary>
    /// <param name="activeReq"></param>
    public void PurchaseCompleted(EftTransactionActiveReq activeReq);

    /// <summary>
    /// 退货完成 通知观察者
    /// </summary>
    /// <param name="activeReq"></param>
    public void RefundCompleted(EftTransactionActiveReq activeReq);

    
    /// <summary>
    /// 获取交易数据
    /// </summary>
    /// <param name="transactionId"></param>
    /// <returns></returns>
    public EftTransactionActive GetTransactionData(string transactionId);

    /// <summary>
    /// 保存打印小票
    /// </summary>
    /// <param name="eftMerReceipt"></param>
    public void SaveMerchantRecept(EftMerReceipt eftMerReceipt);

    /// <summary>
    /// 获取最近的打印信息
    /// </summary>
    /// <param name="transactionId"></param>
    /// <returns></returns>
    public EftMerReceipt GetLastMerchantRecept(string transactionId);
}
