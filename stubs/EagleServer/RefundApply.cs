namespace EagleServer;

/// <summary>A customer's request for money back on a paid online order. RefundType 1 cash, 2 deposit card.</summary>
public class RefundApply
{
    public long Id { get; set; }
    public string MerchantId { get; set; }
    public string BranchId { get; set; }
    public OnlineOrder Order { get; set; }
    public decimal Refund { get; set; }
    public string Reason { get; set; }
    public int RefundType { get; set; }
    public long ApplyTime { get; set; }
    /// <summary>Set by the branch's callback once it has refunded locally.</summary>
    public int SyncLocalState { get; set; }
    public long? CheckedTime { get; set; }
}
