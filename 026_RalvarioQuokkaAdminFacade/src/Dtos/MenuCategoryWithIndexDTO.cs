using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A category of one menu group with its order in that group and its menu items.
    /// </summary>
    public class MenuCategoryWithIndexDTO
    {
        public string Code { get; set; }

        public string Category { get; set; }

        public string CultureCategory { get; set; }

        public int OrderIndex { get; set; }

        public IList<MenuItemDTO> MenuItems { get; set; }
    }
}
