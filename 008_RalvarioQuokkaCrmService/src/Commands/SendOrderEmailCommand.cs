/*
 * Request for an order email, where Email and OrderNo are Required, so validation rejects null or
 * empty values.
 */
using System.ComponentModel.DataAnnotations;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class SendOrderEmailCommand
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string OrderNo { get; set; }
        public bool IncludeAccountPayInfo { get; set; }
    }
}
