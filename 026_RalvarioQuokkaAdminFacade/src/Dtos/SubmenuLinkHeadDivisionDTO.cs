using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 菜单明细
    /// </summary>
    public class SubmenuLinkHeadDivisionDTO : SubmenuLinkHeadDTO
    {
        /// <summary>
        /// 子类菜品集
        /// </summary>
        public IList<SubmenuLinkHeadBasicDTO> SubCategoryItems { get; set; }
    }
}
