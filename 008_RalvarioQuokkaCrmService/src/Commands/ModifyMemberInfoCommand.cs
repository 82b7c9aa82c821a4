/*
 * Member update fields, where a nullable isActive lets an absent value differ from false.
 */
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class ModifyMemberInfoCommand
    {
        public bool? isActive { get; set; }
        public string notes { get; set; }
    }
}
