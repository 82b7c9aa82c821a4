namespace EagleServer;

/// <summary>
/// A table booking. State: 1 waiting for the branch, 2 received, 3 confirmed, 4 arrived,
/// 5 checked out, 6 refused by the branch, 7 cancelled by the branch, 8 cancelled by the customer.
/// Source: 1 the customer, 3 the branch.
/// </summary>
public class Reservation
{
    public string MerchantId { get; set; }
    public string BranchId { get; set; }
    public long ReservationId { get; set; }
    public string OrderNo { get; set; }
    /// <summary>The branch's booking number.</summary>
    public string DdaBusinessId { get; set; }
    public string CustomerName { get; set; }
    public string Phone { get; set; }
    public string Email { get; set; }
    public string MemberCode { get; set; }
    public string Note { get; set; }
    public int Persons { get; set; }
    public string MealTimeId { get; set; }
    public int Kind { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    /// <summary>Table codes, comma separated.</summary>
    public string Tables { get; set; }
    public long? TagId { get; set; }
    public int Source { get; set; }
    public int State { get; set; } = 1;
    public long OrderTime { get; set; }
    public decimal Deposit { get; set; }
    public decimal Refund { get; set; }
    public long? LatestDdaUpdateTime { get; set; }
    public long LatestOrderUpdateTime { get; set; }
    /// <summary>The branch has answered the customer's cancel (h5-cancel-list).</summary>
    public bool CancelSeen { get; set; }

    public bool Active => State >= 1 && State <= 4;
    public bool Holds(string table) => Tables?.Split(',').Contains(table) == true;
}
