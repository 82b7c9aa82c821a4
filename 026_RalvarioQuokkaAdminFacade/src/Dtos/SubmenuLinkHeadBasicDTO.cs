using System.Collections.Generic;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 预设菜单设置--菜单子项 保存基础服务端专用
    /// </summary>
    public class SubmenuLinkHeadBasicDTO
    {
        /// <summary>
        /// 菜品代码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 品项备注
        /// </summary>
        public string CultureDescription { get; set; }

        /// <summary>
        /// 如果为false，那么此项作为子菜单显示；
        /// 如果为true，那么当前弹出菜单作为一个子类别显示--可展开或关闭
        /// 该标志作废不再使用，统一使用ItemMode=2来描述
        /// </summary>
        public bool SubCategory { get; set; }

        /// <summary>
        /// 当选择发生变更时，是否立即弹出菜单(针对带子菜单品项)
        /// 指当用户操作触发后自动弹出
        /// </summary>
        public bool AutoShowSubMenu { get; set; }

        /// <summary>
        /// 可选择的选项数量
        /// </summary>
        public int NumberOfChoice { get; set; }

        /// <summary>
        /// 可最少选择选项数量
        /// </summary>
        public int MinNumberOfChoice { get; set; }

        /// <summary>
        /// 显示字符
        /// </summary>
        [System.Obsolete("作废，暂兼容V1.0.10之前的版本")]
        public string Description { get; set; }

        /// <summary>
        /// 对应第一种语言的备注
        /// 如果SubCategory = true ，则必填
        /// </summary>
        public string Description1 { get; set; }

        /// <summary>
        /// 对应第二种语言的备注
        /// </summary>
        public string Description2 { get; set; }

        /// <summary>
        /// 对应第三种语言的备注
        /// </summary>
        public string Description3 { get; set; }

        /// <summary>
        /// 对应第四种语言的备注
        /// </summary>
        public string Description4 { get; set; }

        /// <summary>
        /// 适用的类别
        /// </summary>
        public IList<CategorySimpleDTO> CategoryList { get; set; }

        /// <summary>
        /// 子选项菜单组
        /// </summary>
        public string ItemGroup { get; set; }
    }
}
