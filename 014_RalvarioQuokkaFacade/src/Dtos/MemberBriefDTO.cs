/*
 * Brief member record: identifier and contact strings plus a 64-bit GuestId. Nothing here
 * validates or normalizes them.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class MemberBriefDTO
    {
        private string MerchantId { get; set; }

        public string CustomerId { get; set; }

        public string MemberCode { get; set; }

        public string Alias { get; set; }

        public string Email { get; set; }

        public string Region { get; set; }

        public string Mobile { get; set; }

        public string HardwareCode { get; set; }

        public long GuestId { get; set; }
    }
}
