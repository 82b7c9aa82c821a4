/*
 * Pairs an item code with its submenu link categories. SubmenuLinkList is not initialized, so it
 * stays null until assigned.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class MenuItemLinkDTO
    {
        public string ItemCode { get; set; }

        public IList<SubmenuLinkCategoryDTO> SubmenuLinkList { get; set; }
    }
}
