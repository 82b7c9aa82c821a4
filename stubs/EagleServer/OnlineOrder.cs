namespace EagleServer;

/// <summary>
/// A customer's online order as the platform keeps it. Status: 1 new (waits for the branch),
/// 2 accepted, 3 prepared, 4 out for delivery, 5 completed, 6 rejected, 7 cancelled.
/// MealType: 1 dine-in, 2 takeaway, 3 pick-up, 4 delivery.
/// </summary>
public class OnlineOrder
{
    public static readonly string[] StatusNames = { "", "New", "Accepted", "Prepared", "Out for delivery", "Completed", "Rejected", "Cancelled" };

    public string MerchantId { get; set; }
    public string BranchId { get; set; }
    public string OrderId { get; set; }
    public string OrderSn { get; set; }
    public long? CustomerId { get; set; }
    public string ReceiverName { get; set; }
    public string ReceiverPhone { get; set; }
    public string Address { get; set; }
    public string PostCode { get; set; }
    public string City { get; set; }
    public string Province { get; set; }
    public string Note { get; set; }
    public int MealType { get; set; }
    public string TableNo { get; set; }
    public int Persons { get; set; }
    public string PickupNo { get; set; }
    public int SourceType { get; set; }
    public bool PaidFlag { get; set; }
    public bool AutoTakeOrder { get; set; }
    public decimal DeliveryFee { get; set; }
    public long OrderTime { get; set; }
    public int Status { get; set; } = 1;
    public string Reason { get; set; }
    /// <summary>The branch's order number, from approve-item and the monitor.</summary>
    public string InvoiceNo { get; set; }
    /// <summary>The branch's version of the order, once it reported one (whole-monitor).</summary>
    public string BranchVersion { get; set; }
    /// <summary>The branch reported the order paid locally (whole-monitor).</summary>
    public bool BranchCredit { get; set; }
    public bool TableUsed { get; set; }
    public List<OnlineOrderItem> Items { get; } = new();

    public decimal TotalAmount => Items.Sum(x => x.Amount) + DeliveryFee;
    public decimal PayAmount => PaidFlag ? TotalAmount : 0;
    /// <summary>0 at a table, 1 collected by the customer, 2 delivered.</summary>
    public int DeliveryMethod => MealType == 4 ? 2 : MealType == 1 ? 0 : 1;
    /// <summary>Sale total, paid amount, line count, payment count: the form the branch compares.</summary>
    public string OrderVersion => BranchVersion ?? $"{TotalAmount:0.00}_{PayAmount:0.00}_{Items.Count}_{(PaidFlag ? 1 : 0)}";
    public decimal Gst => Math.Round(Items.Sum(x => x.Amount * x.TaxRate / (100 + x.TaxRate)), 2);
}
