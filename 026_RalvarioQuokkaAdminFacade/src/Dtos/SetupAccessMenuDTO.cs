namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// 用户管理菜单授权的数据传输对象
    /// </summary>
    public class SetupAccessMenuDTO
    {
        /// <summary>
        /// 是否为独立权限
        /// </summary>
        public bool Supervisor { get; set; }

        #region Business Settings
        /// <summary>
        /// 订单条件设置
        /// </summary>
        public bool BookingFormConditionSetupMenu { get; set; }
        /// <summary>
        /// 账单条件设置
        /// </summary>
        public bool InvoiceConditionSetupMenu { get; set; }
        /// <summary>
        /// 桌台信息设置
        /// </summary>
        public bool TableInformationSetupMenu { get; set; }
        /// <summary>
        /// 系统参数设置
        /// </summary>
        public bool ProfileSetupMenu { get; set; }
        #endregion
        #region Menu Setup
        /// <summary>
        /// 打印机设置
        /// </summary>
        public bool PrinterSetupMenu { get; set; }
        /// <summary>
        /// 项目类别设置
        /// </summary>
        public bool CategorySetupMenu { get; set; }
        /// <summary>
        /// 菜单设置
        /// </summary>
        public bool MenuSetupMenu { get; set; }
        /// <summary>
        /// 付款方式设置
        /// </summary>
        public bool PaymentsMethodSetupMenu { get; set; }
        /// <summary>
        /// 折扣率设置
        /// </summary>
        public bool DiscountRateSetup { get; set; }
        /// <summary>
        /// 取消/作废描述设置
        /// </summary>
        public bool VoidItemDescriptionSetup { get; set; }
        #endregion

        #region Users Administration
        /// <summary>
        /// 人员管理
        /// </summary>
        public bool UserManager { get; set; }
        /// <summary>
        /// 组授权
        /// </summary>
        public bool UserGroupSetupAuthorized { get; set; }
        #endregion
    }

}
