/*
 * Holds an item's linked categories and linked sub items. The constructor creates both lists
 * empty, so neither is null unless a caller sets it to null.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemRelateListDTO
    {
        public MenuItemRelateListDTO()
        {
            SubItemList = new List<SubmenuLinkCategoryRelateDTO>();
            SubMenuList = new List<SubmenuLinkDetailRelateDTO>();
        }

        /// <summary>
        /// 菜品类别
        /// </summary>
        public IList<SubmenuLinkCategoryRelateDTO> SubItemList { get; set; }

        /// <summary>
        /// 子级菜品
        /// </summary>
        public IList<SubmenuLinkDetailRelateDTO> SubMenuList { get; set; }
    }
}
