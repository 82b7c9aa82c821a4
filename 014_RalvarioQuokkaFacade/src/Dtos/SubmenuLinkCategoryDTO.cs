using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A sub-category linked under an item (a link head with SubCategory set), with the menu items
    /// of that category. The item list starts empty, not null.
    /// </summary>
    public class SubmenuLinkCategoryDTO
    {
        public SubmenuLinkCategoryDTO()
        {
            MenuItemList = new List<MenuItemDTO>();
        }

        /// <summary>
        /// 子类代码
        /// </summary>
        public string Code { get; set; }

        public string Category { get; set; }

        public string CultureCategory { get; set; }

        public int OrderIndex { get; set; }

        public IList<MenuItemDTO> MenuItemList { get; set; }
    }
}
