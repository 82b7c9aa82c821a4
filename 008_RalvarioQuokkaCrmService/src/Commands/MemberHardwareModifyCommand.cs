/*
 * Pairs a member code with a hardware code; the operator field here is named operatedBy.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class MemberHardwareModifyCommand
    {
        public string memberCode { get; set; }
        public string hardwareCode { get; set; }
        public string operatedBy { get; set; }
    }
}
