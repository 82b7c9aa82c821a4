/*
 * Input for creating a guest, with contact details, membership and verification fields, and a
 * required operateBy that DataAnnotations validation rejects when it is null or empty.
 */
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class CreateGuestCommand
    {
        public long guestId { get; set; }
        public string userName { get; set; }
        public string phoneRegion { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string gender { get; set; }
        public string notes { get; set; }
        public bool joinMembers { get; set; }
        public string verifyCode { get; set; }
        public string hardwareCode { get; set; }
        public string birthday { get; set; }
        public bool quickAdd { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        public bool? enableAccountSales { get; set; }
        [Required]
        public string operateBy { get; set; }
    }
}
