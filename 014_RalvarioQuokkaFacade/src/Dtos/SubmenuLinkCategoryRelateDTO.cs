using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A sub-category linked under an item, with its choice limits and the sub-menu entries of that
    /// category. The entry list starts empty, not null.
    /// </summary>
    public class SubmenuLinkCategoryRelateDTO
    {
        public SubmenuLinkCategoryRelateDTO()
        {
            SubMenuList = new List<SubmenuLinkDetailRelateDTO>();
        }

        /// <summary>
        /// 子类代码
        /// </summary>
        public string Code { get; set; }

        public string Category { get; set; }

        public string CultureCategory { get; set; }

        public int OrderIndex { get; set; }

        /// <summary>
        /// 自选数量
        /// </summary>
        public int NumberOfChoice { get; set; }

        /// <summary>
        /// 最小选择数量
        /// </summary>
        public int MinNumberOfChoice { get; set; }

        public IList<SubmenuLinkDetailRelateDTO> SubMenuList { get; set; }
    }
}
