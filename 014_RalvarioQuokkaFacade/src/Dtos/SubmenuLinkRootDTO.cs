/*
 * Top of a submenu tree for one item code. The constructor starts Items as an empty list, so
 * callers can add entries without a null check.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class SubmenuLinkRootDTO
    {
        public SubmenuLinkRootDTO()
        {
            Items = new List<SubmenuLinkRelateDetailDTO>();
        }
        

        public string ItemCode { get; set; }

        public int NumberOfChoice { get; set; }

        public int MinNumberOfChoice { get; set; }

        public IList<SubmenuLinkRelateDetailDTO> Items { get; set; }


    }
}
