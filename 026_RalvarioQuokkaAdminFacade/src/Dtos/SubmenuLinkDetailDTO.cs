namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 预设菜单设置--菜单子项细节 服务端专用
    /// </summary>
    public class SubmenuLinkDetailDTO
    {
        /// <summary>
        /// 子菜单品项代码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 父菜单品项代码
        /// </summary>
        public string SubMenuCode { get; set; }

        /// <summary>
        /// 是否为C选项品项
        /// </summary>
        public bool ChoiceItem { get; set; }

        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal SalesQty { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        public decimal SalesPrice { get; set; }

        /// <summary>
        /// 是否为子菜单备注
        /// </summary>
        public bool Instruction { get; set; }

        /// <summary>
        /// 是否最大的相同子菜品收费；
        /// When this option is checked, the maximum priced submenu item with the same itemcode will be charged.
        /// However, it is only applicable when the same submenu item is chosen multiple times
        /// </summary>
        public bool MaximunCharge { get; set; }

        /// <summary>
        /// 显示字符(基础语言) 多语言--功能暂时作废
        /// </summary>
        [System.Obsolete("多语言，不再使用")]
        public string Description1 { get; set; }

        /// <summary>
        /// 是否多价格
        /// </summary>
        public bool MultiPrice { get; set; }

        /// <summary>
        /// 子菜品--备注
        /// </summary>
        public string CultureDescription { get; set; }

        /// <summary>
        /// 是否默认选中
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 默认选中子菜品的价格索引
        /// </summary>
        public int DefaultPriceKind { get; set; }
    }
}
