/*
 * Describes one item's submenu: its code, display flags, how many choices are allowed or required,
 * and the linked detail entries.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Admin.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class SubmenuLinkHeadDTO
    {

        public string ItemCode { get; set; }

        public bool SubCategory { get; set; }

        public bool AutoShowSubMenu { get; set; }

        public int NumberOfChoice { get; set; }

        public int MinNumberOfChoice { get; set; }

        public string BorderColor { get; set; }

        public IList<SubmenuLinkDetailDTO> Items { get; set; }

    }
}
