/*
 * Changes the hardware code linked to a member. Member code and operator are required, while
 * HardwareCode carries no attribute.
 */
using System.ComponentModel.DataAnnotations;


namespace Ralvario.Quokka.Facade.Request
{
    public class MemberHardwareModifyReq
    {
        [Required]
        public string MemberCode { get; set; }


        public string HardwareCode { get; set; }

        [Required]
        public string OperatedBy { get; set; }
    }
}
