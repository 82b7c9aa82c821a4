// A gift card of a merchant, as its activation at a branch set it (008 GiftCardService); amounts
// in dollars, as the card's replies carry them.
class GiftCard
{
    public string MerchantId, BranchId, CardCode, PhoneRegion, PhoneNumber;
    public decimal CardValue, CardBalance, SalePrice;
    public int ValidityTerm;
    public DateTime ActivationDate, ExpireDate;
    public List<(DateTime Time, int Type, string Name, string BranchId, decimal Amount)> Activities = new();

    /// <summary>1 activated, 2 partly spent (as PosGiftCardInfoDTO.State).</summary>
    public int State => CardBalance < CardValue ? 2 : 1;

    public bool Usable(int cents) => ExpireDate > DateTime.Now && CardBalance * 100 >= cents;

    /// <summary>Moves the balance by the amount and records it as an activity.</summary>
    public void Move(decimal amount, int type, string name, string branchId)
    {
        CardBalance += amount;
        Activities.Add((DateTime.Now, type, name, branchId, amount));
    }

    /// <summary>The card as PosGiftCardInfoDTO.</summary>
    public object Info() => new
    {
        MerchantId, CardCode, CardValue, CardBalance, SalePrice, ValidityTerm, ValidityTermType = 1, ActivationDate, ExpireDate,
        PhoneRegion, PhoneNumber, State, StateDesc = State == 1 ? "Activated" : "In use", ScopeBranchList = new[] { new { MerchantId, BranchId } }
    };
}
