using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Product.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// Link rules for one item. Both lists are left null here, unlike MenuItemRelateListDTO, which
    /// creates them.
    /// </summary>
    public class MenuItemHierarchyRelateDTO
    {
        /// <summary>
        /// 菜品代码
        /// //例：D0001
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 自选数量(子菜品/子类/说明)
        /// 当ExistRelateRule值为false，m无效
        /// </summary>
        public int NumberOfChoice { get; set; }

        /// <summary>
        /// 最小选择数量
        /// 当ExistRelateRule值为false，m无效
        /// </summary>
        public int MinNumberOfChoice { get; set; }

        /// <summary>
        /// 关联菜品类别
        /// </summary>
        public IList<SubmenuLinkCategoryRelateDTO> SubItemList { get; set; }

        /// <summary>
        /// 关联菜品
        /// </summary>
        public IList<SubmenuLinkDetailRelateDTO> SubMenuList { get; set; }
    }
}
