namespace EagleServer;

/// <summary>A line of a customer's online order.</summary>
public class OnlineOrderItem
{
    public string ItemId { get; set; }
    /// <summary>The line number the branch gave it (approve-item); 0 before.</summary>
    public int IdNum { get; set; }
    public string ProductCode { get; set; }
    public string ProductDesc { get; set; }
    public decimal Qty { get; set; }
    public decimal Price { get; set; }
    public decimal TaxRate { get; set; }
    public string SpecialOrder { get; set; }
    /// <summary>Set when the branch approves the line (approve-item).</summary>
    public bool ReceivingStatus { get; set; }
    public decimal Amount => Price * Qty;
}
