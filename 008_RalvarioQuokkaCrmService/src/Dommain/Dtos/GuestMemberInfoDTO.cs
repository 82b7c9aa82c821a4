/*
 * Member details nested in GuestDTO.MemberInfo: customer and member ids, member code, contact
 * fields and hardware code. JoinTime is a nullable long, while Birthday stays a string.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class GuestMemberInfoDTO
    {
        public long CustomerId { get; set; }
        public string MerchantId { get; set; }
        public long MemberId { get; set; }
        public string MemberCode { get; set; }
        public long? JoinTime { get; set; }
        public string CustomerName { get; set; }
        public string Birthday { get; set; }
        public string PhoneRegion { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string HardwareCode { get; set; }
        public string Notes { get; set; }
    }
}
