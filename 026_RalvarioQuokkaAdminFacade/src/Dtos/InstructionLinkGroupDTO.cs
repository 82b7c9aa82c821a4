using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// The instructions of one kind linked to a menu item, with the choice limits for that kind.
    /// </summary>
    public class InstructionLinkGroupDTO
    {
        public string ItemCode { get; set; }

        public int Kind { get; set; }

        public string SubGroupCode { get; set; }

        public bool SingleChoice { get; set; }

        public int MinNumberOfChoice { get; set; }

        public int MaxNumberOfChoice { get; set; }

        public bool PosSupportsQuantityLimit { get; set; }

        public bool PosSupportsDefaultSelection { get; set; }

        public List<InstructionLinkDTO> Instructions { get; set; }
    }
}
