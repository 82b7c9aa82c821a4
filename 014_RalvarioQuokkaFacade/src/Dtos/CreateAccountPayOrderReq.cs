/*
 * Request to create an account payment order for a guest. Only GuestId carries a validation
 * attribute; Amount, OpName and MachineID have none.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CreateAccountPayOrderReq
    {
        [Required]
        public long GuestId { get; set; }

        public decimal Amount { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }
        
    }
}
