using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 预设菜单设置--子菜品组 更新时服务端专用
    /// </summary>
    public class SubItemGroupDTO
    {
        /// <summary>
        /// 存储代码到数据库的主键，不可重复
        /// </summary>
        [Required]
        public string SubGroupCode { get; set; }

        /// <summary>
        /// 子选项菜单组名称--基础语言
        /// </summary>
        [Required]
        public string SubGroupName1 { get; set; }

        /// <summary>
        /// 子选项菜单组名称--第二语言
        /// </summary>
        public string SubGroupName2 { get; set; }

        /// <summary>
        /// 子选项菜单组名称--第三语言
        /// </summary>
        public string SubGroupName3 { get; set; }

        /// <summary>
        /// 子选项菜单组名称--第四语言
        /// </summary>
        public string SubGroupName4 { get; set; }


        /// <summary>
        /// 当前语言的多名称--界面显示专用
        /// </summary>
        public string CultureSubGroupName { get; set; }
    }
}
