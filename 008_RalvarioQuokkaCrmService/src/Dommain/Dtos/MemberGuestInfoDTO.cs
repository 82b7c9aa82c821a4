/*
 * Guest details attached to a member as GuestsInfo, with guest id, Times, contact fields and
 * reservation times. Unlike GuestDTO, Times and EnableAccountSales are not nullable, and the
 * reservation times are nullable longs rather than strings.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class MemberGuestInfoDTO
    {
        public long GuestId { get; set; }
        public int Times { get; set; }
        public long CustomerId { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        public string MemberCode { get; set; }
        public string UserName { get; set; }
        public string PhoneRegion { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public long? FirstReservationTime { get; set; }
        public long? LastReservationTime { get; set; }
        public string Address { get; set; }
        public string Gender { get; set; }
        public string Notes { get; set; }
        public string Birthday { get; set; }
        public bool EnableAccountSales { get; set; }
    }
}
