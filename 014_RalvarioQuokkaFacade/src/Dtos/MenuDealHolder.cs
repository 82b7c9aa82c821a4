/*
 * Holds two lists of default menu items, AuditDefaultMenus and KidsDefaultMenus; neither list is
 * initialized here.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuDealHolder
    {
        public List<MenuItemDTO> AuditDefaultMenus { get; set; }
        public List<MenuItemDTO> KidsDefaultMenus { get; set; }
    }
}
