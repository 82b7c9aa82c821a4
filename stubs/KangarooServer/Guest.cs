// A guest of one branch, as the local server saves it (008 GuestService); Member is set once the
// guest has joined the merchant's loyalty scheme.
using System.Text.Json.Nodes;

class Guest
{
    public long Id;
    public string MerchantId, BranchId, UserName, PhoneRegion, Phone, Email, Address, Gender, Notes, Birthday;
    public bool EnableAccountSales;
    public Member Member;

    /// <summary>Takes the fields a CreateGuestCommand carries.</summary>
    public void Take(JsonObject command)
    {
        UserName = (string)command["userName"] ?? UserName;
        PhoneRegion = (string)command["phoneRegion"] ?? PhoneRegion;
        Phone = (string)command["phone"] ?? Phone;
        Email = (string)command["email"] ?? Email;
        Address = (string)command["address"] ?? Address;
        Gender = (string)command["gender"] ?? Gender;
        Notes = (string)command["notes"] ?? Notes;
        Birthday = (string)command["birthday"] ?? Birthday;
        EnableAccountSales = (bool?)command["enableAccountSales"] ?? EnableAccountSales;
    }

    /// <summary>The guest as GuestDTO, with the member it joined as MemberInfo.</summary>
    public object Dto() => new
    {
        Id, MerchantId, BranchId, CustomerId = Member?.CustomerId, MemberCode = Member?.MemberCode, UserName, PhoneRegion, Phone, Email,
        Address, Gender, Notes, Birthday, EnableAccountSales,
        MemberInfo = Member == null ? null : new
        {
            Member.CustomerId, MerchantId, MemberId = Member.CustomerId, Member.MemberCode, Member.JoinTime, CustomerName = UserName,
            Birthday, PhoneRegion, Phone, Email, Gender, Member.HardwareCode, Member.Notes
        }
    };

    /// <summary>The guest as a member reply carries it (MemberGuestInfoDTO).</summary>
    public object Info() => new
    {
        GuestId = Id, CustomerId = Member?.CustomerId ?? 0, MemberCode = Member?.MemberCode, UserName, PhoneRegion, Phone, Email,
        Address, Gender, Notes, Birthday, EnableAccountSales
    };
}
