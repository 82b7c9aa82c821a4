using System;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 预设菜单设置--子菜单 服务端专用
    /// </summary>
    public class SubMenuItemDTO
    {
        /// <summary>
        /// 子菜品代码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 子菜品描述--界面显示专用
        /// </summary>
        public string ItemDesc => $"{ItemCode}--{CultureDescription}";

        /// <summary>
        /// 项目备注
        /// </summary>
        public string CultureDescription { get; set; }

        /// <summary>
        /// 是否Note子菜品
        /// </summary>
        public bool Instruction { get; set; }

        /// <summary>
        /// 子菜品规格价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 显示字符(基础语言) 多语言--功能暂时作废
        /// </summary>
        [Obsolete("多语言")]
        public string Description1 { get; set; }

        /// <summary>
        /// 显示字符(第二语言) 多语言--功能暂时作废
        /// </summary>
        [Obsolete("多语言")]
        public string Description2 { get; set; }

        /// <summary>
        /// 是否多价格；
        /// </summary>
        public bool MultiPrice { get; set; }
    }
}
