/*
 * Updates a guest's email by guestId, and operateBy is Required, so validation fails when it is
 * null or empty.
 */
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class UpdateGuestCommand
    {
        public long guestId { get; set; }
        public string email { get; set; }
        [Required]
        public string operateBy { get; set; }
    }
}
