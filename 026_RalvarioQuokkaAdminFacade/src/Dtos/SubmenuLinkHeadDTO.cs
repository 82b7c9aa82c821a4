using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 预设菜单设置--菜单子项 服务端专用
    /// </summary>
    public class SubmenuLinkHeadDTO:SubmenuLinkHeadBasicDTO
    {
        /// <summary>
        /// 具体菜品集合
        /// </summary>
        public  IList<SubmenuLinkDetailDTO> Items { get; set; }
    }
}
