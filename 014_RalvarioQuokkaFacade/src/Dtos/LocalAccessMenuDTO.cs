using Newtonsoft.Json;
using System;

namespace Ralvario.Quokka.Facade.Dtos
{
    /// <summary>
    /// A staff account with its permission flags as stored locally. Every flag is a bool that
    /// defaults to false, so a permission missing from the JSON reads as not granted, and a new
    /// flag added here arrives as false from any sender that does not know it. Birthday and
    /// LastUpdatedTime use CustomIsoDateTimeConverter, so they travel as "yyyy-MM-dd HH:mm:ss" with
    /// no offset or fraction. Because both are non-nullable DateTime, an absent value stays
    /// DateTime.MinValue and is written as "0001-01-01 00:00:00", not null. DrawerPortNumber and
    /// DefaultDrawerPortNumber are nullable, so null means unset and stays distinct from a real
    /// zero. InquirySalesRelatedReportDays is an int that reads as 0 when it is omitted. Rate is a
    /// decimal, so a ratio such as 0.05 keeps its exact value. Binding is by property name only:
    /// renaming a flag silently drops it from incoming JSON and resets it to false, instead of
    /// raising an error.
    /// </summary>
    public class LocalAccessMenuDTO
    {

        /// <summary>
        /// 用户姓名
        /// </summary>
		public string StaffName { get; set; }

        /// <summary>
        /// 用户密码
        /// </summary>
		public string SecureCode { get; set; }

        /// <summary>
        /// 带有主管权限
        /// </summary>
		public bool Supervisor { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 座机
        /// </summary>
		public string Telephone { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
		public string Mobile { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
		public string Fax { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
		public string Address { get; set; }

        /// <summary>
        /// 提成比例
        /// </summary>
		public decimal Rate { get; set; }

        /// <summary>
        /// 账户是否启用
        /// </summary>
		public bool AccountEnabled { get; set; }

        /// <summary>
        /// 查看销售记录的天数
        /// </summary>
		public int InquirySalesRelatedReportDays { get; set; }

        /// <summary>
        /// 六位钱箱ID
        /// </summary>
		public int? DrawerPortNumber { get; set; }

        /// <summary>
        /// 默认钱箱端口号
        /// </summary>
		public int? DefaultDrawerPortNumber { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
		public string StaffCode { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
		[JsonConverter(typeof(CustomIsoDateTimeConverter))]
        public DateTime LastUpdatedTime { get; set; }

        /// <summary>
        /// 名
        /// </summary>
		public string FirstName { get; set; }

        /// <summary>
        /// 姓
        /// </summary>
		public string LastName { get; set; }
        /// <summary>
        /// 是否有权限关门
        /// </summary>
		public bool AuthoriseCloseWindow { get; set; }

        /// <summary>
        /// 允许优惠 2016.10.13 微信讨论对应
        /// </summary>
		public bool AuthoriseDiscount { get; set; }

        /// <summary>
        /// 预点单菜单设置权限
        /// </summary>
		public bool BookingFormConditionSetupMenu { get; set; }

        /// <summary>
        /// 日结表菜单权限
        /// </summary>
		public bool DailyReportMenu { get; set; }

        /// <summary>
        /// 备份菜单权限
        /// </summary>
		public bool DatabaseBackupMenu { get; set; }

        /// <summary>
        /// 还原菜单权限
        /// </summary>
		public bool DatabaseRestoreMenu { get; set; }

        /// <summary>
        /// 发票设置
        /// </summary>
		public bool InvoiceConditionSetupMenu { get; set; }

        /// <summary>
        /// 开抽屉菜单权限
        /// </summary>
		public bool OpenCashDrawerMenu { get; set; }

        /// <summary>
        /// 收银权限
        /// </summary>
		public bool PaymentAuthority { get; set; }

        /// <summary>
        /// 打印发票权限
        /// </summary>
		public bool PrintInvoiceAuthority { get; set; }

        /// <summary>
        /// 收银权限
        /// </summary>
		public bool PrintJobListAuthority { get; set; }

        /// <summary>
        /// 餐桌属性设置菜单
        /// </summary>
		public bool TableInformationSetupMenu { get; set; }

        /// <summary>
        /// 预约列表
        /// </summary>
		public bool BookingListMenu { get; set; }

        /// <summary>
        /// 进货单主页菜单
        /// </summary>
		public bool StockReceiveMenu { get; set; }

        /// <summary>
        /// 查看历史销售菜单权限
        /// </summary>
		public bool InquirySalesHistoryMenu { get; set; }

        /// <summary>
        /// VIP客户信息菜单权限
        /// </summary>
		public bool VIPInformationMenu { get; set; }

        /// <summary>
        /// 销售报表菜单权限
        /// </summary>
		public bool SalesReportMenu { get; set; }

        /// <summary>
        /// 销售统计报表菜单权限
        /// </summary>
		public bool SalesStatisticsReportMenu { get; set; }

        /// <summary>
        /// 库存报表菜单权限
        /// </summary>
		public bool StockReportMenu { get; set; }

        /// <summary>
        /// 进货报表菜单权限
        /// </summary>
		public bool StockReceiveReportMenu { get; set; }

        /// <summary>
        /// 统计图表菜单权限
        /// </summary>
		public bool StatisticsChartMenu { get; set; }

        /// <summary>
        /// 库存清单菜单权限
        /// </summary>
		public bool SupplierInformationListMenu { get; set; }

        /// <summary>
        /// 设定支出菜单显示权限
        /// </summary>
		public bool ExpensesDescriptionSetupMenu { get; set; }

        /// <summary>
        /// 登记支出菜单显示权限
        /// </summary>
		public bool ExpensesDataEntryMenu { get; set; }

        /// <summary>
        /// 支出表菜单显示权限
        /// </summary>
		public bool ExpensesReportMenu { get; set; }

        /// <summary>
        /// 单据报表菜单显示权限
        /// </summary>
		public bool ReceiptsReportMenu { get; set; }

        /// <summary>
        /// 支付表菜单显示权限
        /// </summary>
		public bool PaymentsReportMenu { get; set; }

        /// <summary>
        /// 系统设定菜单显示权限
        /// </summary>
		public bool ProfileSetupMenu { get; set; }

        /// <summary>
        /// 设定打印机菜单显示权限
        /// </summary>
		public bool PrinterSetupMenu { get; set; }

        /// <summary>
        /// 菜品分类设定菜单显示权限
        /// </summary>
		public bool CategorySetupMenu { get; set; }

        /// <summary>
        /// 菜品设定菜单显示权限
        /// </summary>
		public bool MenuSetupMenu { get; set; }

        /// <summary>
        /// 付款方法设定菜单显示权限
        /// </summary>
		public bool PaymentsMethodSetupMenu { get; set; }

        /// <summary>
        /// 库存设定菜单显示权限
        /// </summary>
		public bool SupplierInformationSetupMenu { get; set; }

        /// <summary>
        /// 考勤报表菜单显示权限
        /// </summary>
		public bool AttendanceReportMenu { get; set; }

        /// <summary>
        /// 作废菜单显示权限
        /// </summary>
		public bool VoidItemAuthority { get; set; }

        /// <summary>
        /// 采购单菜单显示权限
        /// </summary>
		public bool PurchaseOrderMenu { get; set; }

        /// <summary>
        /// 采购报表菜单显示权限
        /// </summary>
		public bool PurchasePayableMenu { get; set; }

        /// <summary>
        /// 工程菜单显示权限
        /// </summary>
		public bool TableOrderMenu { get; set; }

        /// <summary>
        /// POS菜单显示权限
        /// </summary>
		public bool PointOfSalesMenu { get; set; }

        /// <summary>
        /// 查日结表 ／ 结账 权限
        /// </summary>
		public bool CheckDailyReport { get; set; }

        /// <summary>
        /// 退货授权权限 
        /// </summary>
		public bool AuthoriseRefund { get; set; }

        /// <summary>
        /// 用户管理菜单权限 
        /// </summary>
		public bool UserManager { get; set; }

        /// <summary>
        /// U政菜单速按权限 
        /// </summary>
		public bool AllowEditOrder { get; set; }

        /// <summary>
        /// 打印日结表 
        /// </summary>
		public bool PrintDailyReport { get; set; }

        /// <summary>
        /// 可编辑考勤记录 
        /// </summary>
		public bool EditAttendanceRecord { get; set; }

        /// <summary>
        /// 库存调整菜单 
        /// </summary>
		public bool StockAdjustmentMenu { get; set; }

        /// <summary>
        /// 库存调整菜单 
        /// </summary>
		public bool StockAdjustmentReportMenu { get; set; }

        /// <summary>
        /// 电话订单菜单
        /// </summary>
		public bool PhoneOrderMenu { get; set; }

        /// <summary>
        /// 支出菜单
        /// </summary>
		public bool CashPayOutMenu { get; set; }

        /// <summary>
        /// 现金高菜单
        /// </summary>
		public bool CashFloatMenu { get; set; }

        /// <summary>
        /// 分配外卖司机权限
        /// </summary>
		public bool AssignDriverAuthorised { get; set; }

        /// <summary>
        /// 押金界面菜单权限
        /// </summary>
		public bool DepositMenu { get; set; }

        /// <summary>
        /// 损毁界面菜单权限
        /// </summary>
		public bool WastageMenu { get; set; 
        }

        /// <summary>
        /// 损毁报表菜单权限
        /// </summary>
		public bool WastageReportMenu { get; set; }

        /// <summary>
        /// 取消外卖订单的权限
        /// </summary>
		public bool AuthrisedCancelHoldOrder { get; set; }

        /// <summary>
        /// 手动折扣权限
        /// </summary>
		public bool ManuallyEnterDiscountRate { get; set; }

        /// <summary>
        /// 修改收款方式权限
        /// </summary>
		public bool EditOrderPayment { get; set; }

        /// <summary>
        /// 现金清点表权限
        /// </summary>
		public bool CashDeclarationReportMenu { get; set; }

        /// <summary>
        /// 修改菜品数量
        /// </summary>
		public bool AuthorizedChangeQty { get; set; }

        /// <summary>
        /// 修改菜品价格
        /// </summary>
		public bool AuthorizedChangePrice { get; set; }

        /// <summary>
        /// 删除VIP记录
        /// </summary>
		public bool DeleteVIPRecord { get; set; }

        /// <summary>
        /// 自定义菜单设置
        /// </summary>
		public bool ControlButtonSetup { get; set; }

        /// <summary>
        /// 折扣率设定
        /// </summary>
		public bool DiscountRateSetup { get; set; }

        /// <summary>
        /// 作废记录描述
        /// </summary>
		public bool VoidItemDescriptionSetup { get; set; }

        /// <summary>
        /// EFTPOS工具
        /// </summary>
		public bool EFTPOSUtility { get; set; }

        /// <summary>
        /// 菜品状态设定
        /// </summary>
		public bool ChangeMenuStatus { get; set; }

        /// <summary>
        /// 库存盘点
        /// </summary>
		public bool StockTakeMenu { get; set; }

        /// <summary>
        /// 库存盘点报表
        /// </summary>
		public bool StockTakeReportMenu { get; set; }

        /// <summary>
        /// 用户组设置授权
        /// </summary>
		public bool UserGroupSetupAuthorized { get; set; }

        /// <summary>
        /// 上传会员积分
        /// </summary>
		public bool UploadMembersRewardsMenu { get; set; }

        /// <summary>
        /// Gift销售
        /// </summary>
		public bool GiftCardSales { get; set; }
        /// <summary>
        /// Like the other flags, this one is false whenever it is missing from the incoming JSON.
        /// </summary>
        public bool SettingsPortalMenu { get; set; }

        /// <summary>
        /// U政菜单桌台锁定按权限 
        /// </summary>
		public bool RalvarioTOTableLockMenu { get; set; }

        /// <summary>
        /// 取消zii线上订单 
        /// </summary>
		public bool RalvarioOnlineOrderCancel { get; set; }

        /// <summary>
        /// 出单时修改菜品价格
        /// </summary>
		public bool OverrideSalesPrice { get; set; }

        /// <summary>
        /// 日结打印是否需要点钱
        /// </summary>
		public bool ReportWithoutCashDeclaration { get; set; }
    }
}
