using System;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A cash pay-out from the drawer. The record ID is assigned by the server when it is added.
    /// </summary>
    public class PayOutDTO
    {
        public DateTime PaymentDate { get; set; }

        public decimal Amount { get; set; }

        [Required]
        public string OpName { get; set; }

        public string Description { get; set; }

        [Required]
        public string MachineID { get; set; }
    }
}
