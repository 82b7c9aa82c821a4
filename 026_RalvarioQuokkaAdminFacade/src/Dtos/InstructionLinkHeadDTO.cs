using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// All instruction groups of one menu item, each holding its links.
    /// </summary>
    public class InstructionLinkHeadDTO
    {
        public string ItemCode { get; set; }

        public IList<InstructionLinkGroupDTO> InstructionGroups { get; set; }
    }
}
