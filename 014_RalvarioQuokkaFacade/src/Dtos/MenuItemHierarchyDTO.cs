/*
 * Links an item code to its submenu categories. The constructor starts SubItemList empty, so
 * entries can be added at once.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemHierarchyDTO
    {
        public MenuItemHierarchyDTO()
        {
            SubItemList = new List<SubmenuLinkCategoryDTO>();
        }

        public string ItemCode { get; set; }

        public IList<SubmenuLinkCategoryDTO> SubItemList { get; set; }
    }
}
