/*
 * Guest record with contact fields, Times, reservation times and an optional link to a member
 * through CustomerId, MemberCode and MemberInfo. Times, CustomerId and EnableAccountSales are
 * nullable, and reservation times are strings here, while MemberGuestInfoDTO holds them as
 * nullable longs.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class GuestDTO
    {
        public long Id { get; set; }
        public string MerchantId { get; set; }
        public string BranchId { get; set; }
        public int? Times { get; set; }
        public long? CustomerId { get; set; }
        public string MemberCode { get; set; }
        public string UserName { get; set; }
        public string PhoneRegion { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string FirstReservationTime { get; set; }
        public string LastReservationTime { get; set; }
        public string Address { get; set; }
        public string Gender { get; set; }
        public string Notes { get; set; }
        public string Birthday { get; set; }
        public bool? EnableAccountSales { get; set; }
        public GuestMemberInfoDTO MemberInfo { get; set; }
    }
}
