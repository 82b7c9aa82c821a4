/*
 * Holds a store profile's settings, split into plain option classes: a largely retired set of
 * terminal and printing flags, job list format and description codes for twelve printer slots,
 * print format codes, and print option switches. ProfilePrinter, ProfilePrintFormat and
 * ProfilePrintOption each have a static Map that builds a new instance by copying same-named
 * values from a Profile entity, so a caller can read one Profile and pass on these smaller views.
 * ProfilePrinter also has lookups that turn a printer number from 1 to 12 into the matching
 * property, and return 0 for any other number. ProfileOther has no Map and is marked obsolete as a
 * whole, so every reference to it draws a build warning. No state is shared between the classes,
 * and each mapped object keeps the values that were copied when Map ran.
 */
using System;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// Profile 模型里的的ProfileOther信息
    /// </summary>
    [Obsolete("所有字段已停用")]
    public class ProfileOther
    {
        /// <summary>
        /// 最低消费和人数
        /// </summary>
        [Obsolete("不支持")]
        public string MinimumChargeItemCode { get; set; }
        /// <summary>
        /// Shares the minimum-charge summary with MinimumChargeItemCode just above. The Obsolete
        /// attribute has a message but no error flag, so code that still reads or writes this
        /// property compiles with a warning instead of failing.
        /// </summary>
        [Obsolete("不支持")]
        public decimal MinimumChargePerPerson { get; set; }
        /// <summary>
        /// Typed as int, so whatever description choice it held is a numeric code, and this class
        /// defines no values for it.
        /// </summary>
        [Obsolete("不支持")]
        public int SecondDisplayDescription { get; set; }
        /// <summary>
        /// An unset bool is false, so a profile that never stored this flag behaves as if it were
        /// switched off.
        /// </summary>
        [Obsolete("不支持")]
        public bool AutoPopVoidReason { get; set; }
        /// <summary>
        /// 这是个只需要了解业务的参数，代码是在PosForm窗体的方法
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool AutoOpenTill { get; set; }
        /// <summary>
        /// 桌号的表修改软件没有，回滚状态改为“空台”，就行，不需要再发请求到服务器了
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool TableTracking { get; set; }
        /// <summary>
        ///这玩意只是POS界面临时订单的超时时间管理，一般没什么用
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public bool AutoSetPhoneOrderDueTime { get; set; }
        /// <summary>
        /// 默认送货时间(只有LAN需要，临时；
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public int DefaultPhoneOrderDueTime { get; set; }
        /// <summary>
        ///直接不用了
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public decimal SaturdayWageRate { get; set; }
        /// <summary>
        /// A decimal like the Saturday rate above it, and 0 on a new instance. The note above
        /// SaturdayWageRate applies to this whole group of rates.
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public decimal SundayWageRate { get; set; }
        /// <summary>
        /// Third of the wage rates. The setter has no range check, so zero or negative rates are
        /// accepted as given.
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public decimal PublicHolidayWageRate { get; set; }
        /// <summary>
        /// A new instance holds 0 here. The two-digit default in the trailing note is not applied
        /// by this class and would have to come from stored data.
        /// </summary>
        [Obsolete("功能变更配置失效：不支持称重")]
        public int ScaleBarcode { get; set; }//电子称的条码编号，默认为2位
        /// <summary>
        /// Paired with ScaleBarcode above under the same weighing message. Both are independent
        /// auto-properties, and nothing links their values.
        /// </summary>
        [Obsolete("功能变更配置失效：不支持称重")]
        public bool AutoWeightScalableItem { get; set; }//是否自动称重
        /// <summary>
        /// An int that selects between the two sources named in the trailing note. This class does
        /// not define which number means which source.
        /// </summary>
        [Obsolete("功能变更配置失效：不支持预定")]
        public int BookingTableStatusKind { get; set; }//预定状态的类型，是在表里，还是从预定订单表获取
        /// <summary>
        /// An int code for a default stock search, 0 on a fresh instance.
        /// </summary>
        [Obsolete("功能变更配置失效：不支持库存")]
        public int DefaultStockItemSearch { get; set; }
        /// <summary>
        /// An int that selects a timer kind. No allowed values are declared anywhere in this class,
        /// so any int is accepted.
        /// </summary>
        [Obsolete("功能变更配置失效：不支持计时项目")]
        public int ElapseTimeKind { get; set; }//计时器类型
        /// <summary>
        /// Starts a long run of members that nearly all carry the same redesign message, down to
        /// ShowElapseTime. Like the others it is false on a new instance.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool CheckPassword { get; set; }//开台时 是否检查密码
        /// <summary>
        /// A count of buttons per row that is 0 when unset. Nothing here keeps it positive, so a
        /// consumer that sizes a grid from it must handle 0.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int MainCategoryLine { get; set; }//主菜分类界面一行分类的按钮的个数，临时；
        /// <summary>
        /// Companion of MainCategoryLine for item buttons. The two counts are stored and set
        /// independently.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int MainMenuLine { get; set; }//主菜界面一行菜的按钮的个数，临时；
        /// <summary>
        /// Worded as a prohibition, unlike most flags here, so true means the restriction is on. A
        /// fresh instance has it false.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool NotAllowModify { get; set; }//禁止修改菜品自由价格
 
        /// <summary>
        /// The row count for quick-sale category buttons. It is separate from MainCategoryLine,
        /// which sizes the main category screen.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int POSCategoryLine { get; set; }//POS快捷销售界面每行显示的分类按钮的个数，临时；
        /// <summary>
        /// Quick-sale counterpart of MainMenuLine, with the same 0 default and no bounds.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int POSMenuLine { get; set; }//POS快捷界面每一行菜的按钮的个数，临时；
        /// <summary>
        /// An int layout code. No values are defined for it in this class.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int ButtonLayOut { get; set; }
        /// <summary>
        /// Despite the name this is a bool, not a number of people, so it can only switch a
        /// behaviour on or off.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool PersonCount { get; set; }
        /// <summary>
        /// False on a new instance, so the automatic move described in the trailing note is off by
        /// default.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool AutoSaveOrder { get; set; }//点菜点加号后，自动转入该界面。
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ChangeQtyWithCondiment { get; set; }//菜里带份数也能一起改
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ShowNegativeQty { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool KeepCancelSales { get; set; }//方法存在，未实现
        /// <summary>
        /// Switches on the timeout held in AutoLogoutTimeOut just below. The two are stored
        /// separately, and nothing here checks them together.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool AutoLogout { get; set; }
        /// <summary>
        /// This class does not state a unit for the timeout. An unset profile carries 0 here, even
        /// when AutoLogout is true.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int AutoLogoutTimeOut { get; set; }//自动退出登录时间，系统可多用户登录，避免没退出登录得情况
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int SubMenuStyle { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool SelfOrderConsole { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int DefaultPhoneOrderKind { get; set; }
        /// <summary>
        /// According to the trailing note the live value is managed in Keypad.Section. Changing
        /// this int on its own may therefore not change what a keypad does.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int CustomerNameEnterKeypad { get; set; }//门店是否启用点菜时是否输入主菜数量，实际的值的管理在Keypad.Section中
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int SubMenuSortBy { get; set; }
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int KeypadButtonLinks { get; set; }
        /// <summary>
        /// An int code for the default service kind, 0 on a new instance.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public int DefaultServiceKind { get; set; }//默认服务类型
        /// <summary>
        /// A bool with no linked fields, false by default.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ForceSelectPaymentMethod { get; set; }
        /// <summary>
        /// 保存时强制输入客户名
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool EnterCustomerIDForHoldOrder { get; set; }
        /// <summary>
        /// 如果桌子已锁，强制打开
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为，不允许强制开")]
        public bool ForceToOpenLockedTable { get; set; }
        /// <summary>
        /// 如果桌子已锁，强制打开&&弹出警示框
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ForceOpenLockedTableWithComfirmInfo { get; set; }
        /// <summary>
        /// 使用菜单原来的价格，不分类
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool UseOriginalItemPrice { get; set; }
        /// <summary>
        /// 如果item有instruction，那座位号就变成拼写说明
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ShowSeatNumberAsSpellInstruction { get; set; }
         
        /// <summary>
        /// Has no summary, unlike its neighbours. It is a plain flag that defaults to false.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ForceSelectTakeAwayOrEatIn { get; set; }
        /// <summary>
        /// A bool flag under the same redesign message. On a fresh object it stays false until
        /// assigned.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ResetMenuButtonForNewOrder { get; set; }
        /// <summary>
        /// The name is kept as spelled. No method in this file copies a Profile into ProfileOther,
        /// so renaming it would not break a Map here.
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ChioceMenuGroupForiMenu { get; set; }
        /// <summary>
        /// 勾选 即可使用预设指示
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool EnablePresetNotes { get; set; }
        /// <summary>
        /// 勾选 订单窗体上显示备注
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ShowNotesOnOrderForm { get; set; }
        /// <summary>
        /// 使用快销小按钮
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool SmallButtonForQuickSales { get; set; }
        /// <summary>
        /// 显示限时，显示在酒席下面
        /// </summary>
        [Obsolete("界面流程已重新设计采用默认行为")]
        public bool ShowElapseTime { get; set; }

        /*
         * 这种自动打印标记，在DB里面是设计在PrinterPorfile中，
         * 1.第一个配置认为是打印控制集合，后面12个Printer Setting是定义每个打印机的设置，实际代码是用第一个集合里的配置来控制，
         * 2.后面12个设置，实际使用了使用了 自动打印和手动打印
         * 所以从减少代码体积考虑，把前12个集合就放在这里直接使用，不维护后面12个的设置
         * （。本来应该是放在PrintOption里面的，同时也是为了让PrintOption不要这么的大更好维护）
         */
        /// <summary>
        /// 这个属性实际使用了 自动打印和手动 打印
        /// </summary>
        //这两个属性的管理是在PosForm的订单方法控制，订单打印和保存订单打印时 
        public bool ManuallyPrintJobList { get; set; }//配置这个属性之前，必须 PrinterID不为0，同时 AutoPrintMergedOrder=false
        /// <summary>
        /// This member has no Obsolete attribute of its own, but ProfileOther is obsolete, so any
        /// access still warns. The dependency described above, that ManuallyPrintJobList needs this
        /// flag false, is not enforced by either setter, so any combination can be stored.
        /// </summary>
        public bool AutoPrintMergedOrder { get; set; }//实际PrintOordr, 检查配置，当不为true时抛错，为true则微操作ItemPrint表的派送状态

        /// <summary>
        /// 手动打印并发送Print
        /// </summary>
        public bool PrintTableMergeInformation { get; set; }
        /// <summary>
        /// 这个属性在电话订单的时候生效
        /// </summary>
        //电话订单界面，在点击SavePhoneOrder时检测 两个属性，都启用才会打印电话小票
        //开放存储接口：OrderSave—>SaveOrderHandler.CheckPhoneOrder
        public bool AutoPrintPhoneOrderJobList { get; set; }
        /// <summary>
        /// A plain auto-property with no validation. Nothing in this class ties it to the other
        /// print flags in this block.
        /// </summary>
        public bool PrintJobListAfterEachPayment { get; set; }//实际在SaveOrRetainTableHandler方法，为true,或者FullPayment 为True时触发打印

        /// <summary>
        /// 考勤单方法没实现，整体打印考勤单抛错，不能用
        /// </summary>
        public bool AutoPrintAttendanceSlip { get; set; }


        /// <summary>
        /// 打印等同于打印机上按Go一样
        /// </summary>
        public bool PrintGoWithInstruction { get; set; }  

        /// <summary>
        /// Like the other print flags in this block, it has no member-level Obsolete attribute and
        /// defaults to false.
        /// </summary>
        public bool AutoPrintParkingVoucher { get; set; }



        /// <summary>
        /// 属性 设计 不改，实现方法废除了
        /// </summary>
        [Obsolete("功能变更配置失效：只支持云端")]
        public int ConnectionKind { get; set; }//连接类型


        /// <summary>
        /// 服务器地址
        /// </summary>
        public string URL { get; set; }
        /// <summary>
        /// 商户识别码
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 门店识别码
        /// </summary>
        public string ShopID { get; set; }
        /// <summary>
        /// 门店的系统令牌
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 门店给订单接口进行令牌签名的密钥
        /// </summary>
        public string SystemKey { get; set; }
    }

    /// <summary>
    /// Job list settings for twelve fixed printer slots, kept as three groups of twelve numbered
    /// properties rather than arrays. Each property matches a same-named Profile member that Map
    /// copies, and the three Get methods let callers index a group by printer number.
    /// </summary>
    public class ProfilePrinter
    {
        /// <summary>
        /// Slot 1 of the format group, returned by GetJobListFormat(1). A thirteenth printer would
        /// need a new property here, a new case in the matching getter and a new line in Map.
        /// </summary>
        public Int32 JobListFormatForPrinter1 { get; set; }
        public Int32 JobListFormatForPrinter2 { get; set; }
        public Int32 JobListFormatForPrinter3 { get; set; }
        public Int32 JobListFormatForPrinter4 { get; set; }
        public Int32 JobListFormatForPrinter5 { get; set; }
        public Int32 JobListFormatForPrinter6 { get; set; }
        public Int32 JobListFormatForPrinter7 { get; set; }
        public Int32 JobListFormatForPrinter8 { get; set; }
        public Int32 JobListFormatForPrinter9 { get; set; }
        public Int32 JobListFormatForPrinter10 { get; set; }
        public Int32 JobListFormatForPrinter11 { get; set; }
        /// <summary>
        /// The last slot. 12 is the highest printer number any getter recognises, so 13 falls to
        /// the default branch and yields 0.
        /// </summary>
        public Int32 JobListFormatForPrinter12 { get; set; }
        /// <summary>
        /// Resolves a printer number to its format code with a switch over the twelve properties.
        /// Numbers outside 1 to 12, including 0 and negatives, return 0. That is the same value an
        /// unset slot holds, so the result alone does not show whether the number was out of range
        /// or the printer was unconfigured. Example: GetJobListFormat(3) returns
        /// JobListFormatForPrinter3, and GetJobListFormat(13) returns 0.
        /// </summary>
        public int GetJobListFormat(int PrinterNumber)
        {
            // Numbering is one-based: slot n is case n, and there is no case 0.
            switch (PrinterNumber)
            {
                // Each case n returns property n. Keep that pairing exact when editing, because a
                // swapped case would silently give one printer another printer's format.
                case 1:
                    return JobListFormatForPrinter1;
                case 2:
                    return JobListFormatForPrinter2;
                case 3:
                    return JobListFormatForPrinter3;
                case 4:
                    return JobListFormatForPrinter4;
                case 5:
                    return JobListFormatForPrinter5;
                case 6:
                    return JobListFormatForPrinter6;
                case 7:
                    return JobListFormatForPrinter7;
                case 8:
                    return JobListFormatForPrinter8;
                case 9:
                    return JobListFormatForPrinter9;
                case 10:
                    return JobListFormatForPrinter10;
                case 11:
                    return JobListFormatForPrinter11;
                case 12:
                    return JobListFormatForPrinter12;
                default:
                    // Catches every other number and returns 0 without throwing, so a bad printer
                    // number raises no error.
                    return 0;
            }
        }

        /// <summary>
        /// Slot 1 of the description group, read by GetJobListDescription(1). Note the lowercase
        /// "for" in these names: Map reads Profile members spelled the same way, so renaming only
        /// one side breaks the build.
        /// </summary>
        public Int32 JobListDescriptionforPrinter1 { get; set; }
        public Int32 JobListDescriptionforPrinter2 { get; set; }
        public Int32 JobListDescriptionforPrinter3 { get; set; }
        public Int32 JobListDescriptionforPrinter4 { get; set; }
        public Int32 JobListDescriptionforPrinter5 { get; set; }
        public Int32 JobListDescriptionforPrinter6 { get; set; }
        public Int32 JobListDescriptionforPrinter7 { get; set; }
        public Int32 JobListDescriptionforPrinter8 { get; set; }
        public Int32 JobListDescriptionforPrinter9 { get; set; }
        public Int32 JobListDescriptionforPrinter10 { get; set; }
        public Int32 JobListDescriptionforPrinter11 { get; set; }
        /// <summary>
        /// Slot 12 of the description group, the last one GetJobListDescription can reach.
        /// </summary>
        public Int32 JobListDescriptionforPrinter12 { get; set; }
        /// <summary>
        /// Slot 1 of the second description group. These names drop the "ForPrinter" wording, but
        /// the group is indexed the same way, through GetSecondJobListDescription.
        /// </summary>
        public Int32 JobListSecondDescription1 { get; set; }
        public Int32 JobListSecondDescription2 { get; set; }
        public Int32 JobListSecondDescription3 { get; set; }
        public Int32 JobListSecondDescription4 { get; set; }
        public Int32 JobListSecondDescription5 { get; set; }
        public Int32 JobListSecondDescription6 { get; set; }
        public Int32 JobListSecondDescription7 { get; set; }
        public Int32 JobListSecondDescription8 { get; set; }
        public Int32 JobListSecondDescription9 { get; set; }
        public Int32 JobListSecondDescription10 { get; set; }
        public Int32 JobListSecondDescription11 { get; set; }
        /// <summary>
        /// Slot 12 of the second description group. Any higher number falls through to 0 in its
        /// getter.
        /// </summary>
        public Int32 JobListSecondDescription12 { get; set; }

        /// <summary>
        /// Same lookup shape as GetJobListFormat, but over the description group.
        /// GetJobListDescription(7) yields JobListDescriptionforPrinter7, and any number outside 1
        /// to 12 yields 0.
        /// </summary>
        public int GetJobListDescription(int PrinterNumber)
        {
            switch (PrinterNumber)
            {
                case 1:
                    return JobListDescriptionforPrinter1;
                case 2:
                    return JobListDescriptionforPrinter2;
                case 3:
                    return JobListDescriptionforPrinter3;
                case 4:
                    return JobListDescriptionforPrinter4;
                case 5:
                    return JobListDescriptionforPrinter5;
                case 6:
                    return JobListDescriptionforPrinter6;
                case 7:
                    return JobListDescriptionforPrinter7;
                case 8:
                    return JobListDescriptionforPrinter8;
                case 9:
                    return JobListDescriptionforPrinter9;
                case 10:
                    return JobListDescriptionforPrinter10;
                case 11:
                    return JobListDescriptionforPrinter11;
                case 12:
                    return JobListDescriptionforPrinter12;
                default:
                    // Default branch for out-of-range printer numbers. It returns 0, matching the
                    // other two getters.
                    return 0;
            }
        }



        /// <summary>
        /// Indexes the second description group in the same one-based way. For example,
        /// GetSecondJobListDescription(12) returns JobListSecondDescription12, while 0 or 13 return
        /// 0.
        /// </summary>
        public int GetSecondJobListDescription(int PrinterNumber)
        {
            switch (PrinterNumber)
            {
                case 1:
                    return JobListSecondDescription1;
                case 2:
                    return JobListSecondDescription2;
                case 3:
                    return JobListSecondDescription3;
                case 4:
                    return JobListSecondDescription4;
                case 5:
                    return JobListSecondDescription5;
                case 6:
                    return JobListSecondDescription6;
                case 7:
                    return JobListSecondDescription7;
                case 8:
                    return JobListSecondDescription8;
                case 9:
                    return JobListSecondDescription9;
                case 10:
                    return JobListSecondDescription10;
                case 11:
                    return JobListSecondDescription11;
                case 12:
                    return JobListSecondDescription12;
                default:
                    // Default branch, which returns 0 for every printer number the switch does not
                    // list.
                    return 0;
            }
        }

        /// <summary>
        /// Builds a new ProfilePrinter by copying all 36 numbered values from the entity slot for
        /// slot. As a result, GetJobListFormat(n) on the new object equals the entity's
        /// JobListFormatForPrinter n for each n from 1 to 12. The values are ints, so later changes
        /// to the entity do not reach this object.
        /// </summary>
        public static ProfilePrinter Map(Profile entity) => new ProfilePrinter()
        {
            JobListFormatForPrinter1 = entity.JobListFormatForPrinter1,
            JobListFormatForPrinter2 = entity.JobListFormatForPrinter2,
            JobListFormatForPrinter3 = entity.JobListFormatForPrinter3,
            JobListFormatForPrinter4 = entity.JobListFormatForPrinter4,
            JobListFormatForPrinter5 = entity.JobListFormatForPrinter5,
            JobListFormatForPrinter6 = entity.JobListFormatForPrinter6,
            JobListFormatForPrinter7 = entity.JobListFormatForPrinter7,
            JobListFormatForPrinter8 = entity.JobListFormatForPrinter8,
            JobListFormatForPrinter9 = entity.JobListFormatForPrinter9,
            JobListFormatForPrinter10 = entity.JobListFormatForPrinter10,
            JobListFormatForPrinter11 = entity.JobListFormatForPrinter11,
            JobListFormatForPrinter12 = entity.JobListFormatForPrinter12,
            JobListDescriptionforPrinter1 = entity.JobListDescriptionforPrinter1,
            JobListDescriptionforPrinter2 = entity.JobListDescriptionforPrinter2,
            JobListDescriptionforPrinter3 = entity.JobListDescriptionforPrinter3,
            JobListDescriptionforPrinter4 = entity.JobListDescriptionforPrinter4,
            JobListDescriptionforPrinter5 = entity.JobListDescriptionforPrinter5,
            JobListDescriptionforPrinter6 = entity.JobListDescriptionforPrinter6,
            JobListDescriptionforPrinter7 = entity.JobListDescriptionforPrinter7,
            JobListDescriptionforPrinter8 = entity.JobListDescriptionforPrinter8,
            JobListDescriptionforPrinter9 = entity.JobListDescriptionforPrinter9,
            JobListDescriptionforPrinter10 = entity.JobListDescriptionforPrinter10,
            JobListDescriptionforPrinter11 = entity.JobListDescriptionforPrinter11,
            JobListDescriptionforPrinter12 = entity.JobListDescriptionforPrinter12,
            JobListSecondDescription1 = entity.JobListSecondDescription1,
            JobListSecondDescription2 = entity.JobListSecondDescription2,
            JobListSecondDescription3 = entity.JobListSecondDescription3,
            JobListSecondDescription4 = entity.JobListSecondDescription4,
            JobListSecondDescription5 = entity.JobListSecondDescription5,
            JobListSecondDescription6 = entity.JobListSecondDescription6,
            JobListSecondDescription7 = entity.JobListSecondDescription7,
            JobListSecondDescription8 = entity.JobListSecondDescription8,
            JobListSecondDescription9 = entity.JobListSecondDescription9,
            JobListSecondDescription10 = entity.JobListSecondDescription10,
            JobListSecondDescription11 = entity.JobListSecondDescription11,
            JobListSecondDescription12 = entity.JobListSecondDescription12,
        };
    }

    /// <summary>
    /// ProfilePrintFormat 打印格式类
    /// </summary>
    public class ProfilePrintFormat
    {
        /// <summary>
        /// 打印关联类
        /// </summary>
        public int JobListRelateFormat { get; set; }
        /// <summary>
        /// 餐台单 模板 1
        /// </summary>
        public int TableServiceJobListFormat { get; set; }

        /// <summary>
        /// 快餐单 2
        /// </summary>
        public int QuickServiceJobListFormat { get; set; }

        /// <summary>
        /// 电话 3
        /// </summary>
        public int PhoneOrderJobListFormat { get; set; }

        ///打印餐台选择4
        public int PrintTableNumberChoice { get; set; }

        ///打印账单格式 5
        public int PrintBillCategory { get; set; }

        /// <summary>
        ///打印发票格式 6
        /// </summary>
        public int PrintInvoiceCategory { get; set; }

        /// <summary>
        ///打印清单格式 7
        /// </summary>
        public int CheckListFormat { get; set; }

        /// <summary>
        ///打印订单描述 8
        /// </summary>
        public int OrderListDescription { get; set; }

        /// <summary>
        ///打印发票描述 9
        /// </summary>
        public int InvoiceDescription { get; set; }

        /// <summary>
        ///打印清单描述 10
        /// </summary>
        public int CheckListDescription { get; set; }

        /// <summary>
        ///打印时间格式 11
        /// </summary>
        public int JobListTimeFormat { get; set; }

        /// <summary>
        ///备注打印位置 12
        /// </summary>
        public int NotesAtJobListPosition { get; set; }

        /// <summary>
        ///打印字体大小 13
        /// </summary>
        public int JobListFontSize { get; set; }

        /// <summary>
        ///是否启用该选项 14
        /// </summary>
        public bool PrintCreditCardPaymentOption { get; set; }

        /// <summary>
        ///税率 15
        /// </summary>
        public decimal DefaultCreditCardSurchargeRate { get; set; }

        /// <summary>
        ///允许小票的模式 16
        /// </summary>
        public bool PrintLabelDirectForward { get; set; }

        /// <summary>
        ///小票时的字体大小 17
        /// </summary>
        public int PrintLabelFontSize { get; set; }

        /// <summary>
        ///是否倒计逆向 18
        /// </summary>
        public bool PrintJobListEscPosUpsideDown { get; set; }
        /// <summary>
        /// 否打印窗体信息，1,3可以从 PosFrom hideForm()表示不打印
        /// </summary>
        ///在销售表格上显示税 19
        public bool ShowTaxOnSalesSection { get; set; }
        /// <summary>
        ///弃用：自动打印电话发票  ?
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public bool AutoPrintBillWhenPhoneOrderSaved { get; set; }
        /// <summary>
        /// 使用的地方抛错了，启用了不能用
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public bool AutoPrintJobListForHoldOrder { get; set; }
        /// <summary>
        /// 没实现
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public int PrintCategoryColor { get; set; }
        /// <summary>
        /// 功能已经不需要了（已经切换为自动选择的模式）
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public bool AutoInstructionSelection { get; set; }
        /// <summary>
        /// 开启 强制输入价格 的选择框，功能已经不需要了（已经切换为自动选择的模式）
        /// </summary>
        [Obsolete("功能变更配置失效")]
        public bool AutoPriceWindow { get; set; }
        /// <summary>
        /// 功能已经不需要了（已经切换为自动选择的模式）
        /// </summary>
        [Obsolete("功能变更配置失效")] 
        public bool ShowPrintInvoiceWindow { get; set; }
        /// <summary>
        /// 已弃用：电话按钮布局菜行
        /// </summary>
        [Obsolete("功能变更配置失效")] 
        public int PhoneOrderMenuLine { get; set; }
        /// <summary>
        /// 已弃用：电话类别布局行
        /// </summary>
        [Obsolete("功能变更配置失效")] 
        public int PhoneOrderCategoryLine { get; set; }
        /// <summary>
        /// 已弃用：红色数量打印
        /// </summary>
        [Obsolete("功能变更配置失效")] 
        public bool PrintRedColorQtyOnJobList { get; set; }
        /// <summary>
        /// 已弃用：打印机检查
        /// </summary>
        [Obsolete("功能变更配置失效")] 
        public bool  CheckPrinterStatus { get; set; }
        /// <summary>
        /// 已弃用：打印红色项目，用于快速搜索功能
        /// </summary>
        [Obsolete("功能变更配置失效")] 
        public bool PrintItemInRedForJobList { get; set; }
        /// <summary>
        /// Copies 17 format values from the entity into a new ProfilePrintFormat. Properties left
        /// out of the initializer keep their defaults (false or 0) on the result, for example
        /// PrintLabelDirectForward, PrintLabelFontSize, PrintJobListEscPosUpsideDown and every
        /// obsolete member. A new property that must come from the profile has to be added here as
        /// well.
        /// </summary>
        public static ProfilePrintFormat Map(Profile entity) => new ProfilePrintFormat()
        {
            JobListRelateFormat = entity.JobListRelateFormat,
            TableServiceJobListFormat = entity.TableServiceJobListFormat,
            QuickServiceJobListFormat = entity.QuickServiceJobListFormat,
            PhoneOrderJobListFormat = entity.PhoneOrderJobListFormat,
            PrintTableNumberChoice = entity.PrintTableNumberChoice,//没使用
            PrintBillCategory= entity.PrintBillCategory,
            PrintInvoiceCategory= entity.PrintInvoiceCategory,
            CheckListFormat= entity.CheckListFormat,
            OrderListDescription = entity.OrderListDescription,
            InvoiceDescription = entity.InvoiceDescription,
            CheckListDescription = entity.CheckListDescription,
            JobListTimeFormat = entity.JobListTimeFormat,
            NotesAtJobListPosition = entity.NotesAtJobListPosition,
            JobListFontSize = entity.JobListFontSize,
            PrintCreditCardPaymentOption = entity.PrintCreditCardPaymentOption,
            DefaultCreditCardSurchargeRate = entity.DefaultCreditCardSurchargeRate,
            ShowTaxOnSalesSection = entity.ShowTaxOnSalesSection
        };

    }
    /// <summary>
    /// Switches for what bills, invoices, job lists, check lists, pickup slips and daily reports
    /// print. Every member is a bool except PrintMembershipDescriptionOnBill, which is a string,
    /// and KitchenScreenReminderTime, which is an int. A Profile fills them through Map.
    /// </summary>
    public class ProfilePrintOption
    {
        /// <summary>
        ///打印发票时间
        /// </summary>
        public bool PrintTimeOnInvoice { get; set; }

        /// <summary>
        ///打印餐台号码
        /// </summary>
        public bool PrintTableNo { get; set; }

        /// <summary>
        ///在发票上打印出零价商品
        /// </summary>
        public bool PrintZeroPriceItemOnInvoice { get; set; }

        /// <summary>
        ///在账单上打印出折讲比例
        /// </summary>
        public bool PrintDiscountRateOnBill { get; set; }

        /// <summary>
        ///打印账单发票号
        /// </summary>
        public bool PrintBillNo { get; set; }

        /// <summary>
        ///在TaxInvoice上打印订单号
        /// </summary>
        public bool PrintOrderNoOnTaxInvoice { get; set; }

        /// <summary>
        ///在账单上打印拼写说明
        /// </summary>
        public bool PrintSpellInstructionOnBill { get; set; }

        /// <summary>
        ///在发票上打印服务员名字
        /// </summary>
        public bool PrintServicePeopleNameOnInvoice { get; set; }

        /// <summary>
        ///在发票上打印客户信息
        /// </summary>
        public bool PrintCustomerDetailOnInvoice { get; set; }

        /// <summary>
        ///发票上不打印被删除菜品
        /// </summary>
        public bool DoNotPrintVoidItemOnInvoice { get; set; }

        /// <summary>
        ///在发票的上部打印订单号
        /// </summary>
        public bool PrintOrderNumberOnBillTop { get; set; }

        /// <summary>
        ///在账单上打印订单号
        /// </summary>
        public bool PrintOrderNumberOnInvoiceTop { get; set; }

        /// <summary>
        ///在账单上打印小费填写栏
        /// </summary>
        public bool PrintGratuityFillInSpaceOnBill { get; set; }

        /// <summary>
        ///在账单上打印附加费用明细
        /// </summary>
        public bool PrintPaymentDetail { get; set; }

        /// <summary>
        ///在账单上打印stock账单方法没实现抛错了
        /// </summary>
        public bool PrintInvoiceNo { get; set; }

        /// <summary>
        ///在账单上汇总打印菜品
        /// </summary>
        public bool PrintConsolidatedItemsOnInvoiceBill { get; set; }

        /// <summary>
        ///在账单上汇总打印拼写说明
        /// </summary>
        public bool PrintConsolidatedInstructionsOnInvoiceBill { get; set; }

        /// <summary>
        ///在账单上打印会员二维码用于id查询
        /// </summary>
        public bool PrintMembershipQrcodeOnBill { get; set; }

        /// <summary>
        ///在账单上打印会员信息
        /// </summary>
        public string PrintMembershipDescriptionOnBill { get; set; }

        /// <summary>
        ///在账单上打印OnlineNo
        /// </summary>
        public bool PrintOnlineNoOnInvoiceBill { get; set; }
        /// <summary>
        /// This flag is not assigned in Map, so on an object built from a Profile it stays false
        /// unless it is set afterwards.
        /// </summary>
        public bool PrintNoteOnBill { get; set; }

        /// <summary>
        ///在开单上文顶部打印客户姓名
        /// </summary>
        public bool PrintCustomerNameOnJoblistTOP { get; set; }

        /// <summary>
        ///在打印单上打印订单号
        /// </summary>
        public bool PrintOrderNoOnJobList { get; set; }

        /// <summary>
        ///在打印单上显示StaffName
        /// </summary> 
        public bool PrintServiceOnJobList { get; set; }

        /// <summary>
        ///在打印单上显示CustomerName
        /// </summary> 
        public bool PrintCustomerNameOnJobList { get; set; }

        /// <summary>
        ///打印单上不打印已删除的菜品
        /// </summary> 
        public bool DoNotPrintVoidItemsOnJobList { get; set; }

        /// <summary>
        ///打印单上打印具体人数
        /// </summary> 
        public bool PrintPersonsOnJobList { get; set; }

        /// <summary>
        ///打印单上不打印价格
        /// </summary>
        public bool PrintPriceOnJobList { get; set; }

        /// <summary>
        ///打印单上不打印配料
        /// </summary>
        public bool PrintIngredientsOnJobList { get; set; }

        /// <summary>
        ///打印单上不打印份数为0的菜品
        /// </summary>
        public bool PrintZeroQtyItemsOnJobList { get; set; }

        /// <summary>
        ///打印单上打印订单日期
        /// </summary>
        public bool PrintOrderDateOnJobList { get; set; }

        /// <summary>
        ///指定拼写说明 item到自己的打印机 硬件的打印机单独打印（因为可能多台）
        /// </summary>
        public bool InstructionItemsPrintToOwnPrinters { get; set; }

        /// <summary>
        ///打印单上打印重打印符号
        /// </summary>
        public bool PrintReprintSymbolOnJobList { get; set; }

        /// <summary>
        ///打印单上显示座位号
        /// </summary>
        public bool PrintSeatNumberOnJobList { get; set; }

        /// <summary>
        ///打印单上将小号字放到kitchen指示前面
        /// </summary>
        public bool PrintSmallFontForInstructionItemOnJobList { get; set; }

        /// <summary>
        ///打印单上显示操作人员姓名
        /// </summary>
        public bool PrintOpNameOnJobList { get; set; }

        /// <summary>
        ///动态订单
        /// </summary>
        public bool AutoSendJobListToScreen { get; set; }

        /// <summary>
        ///打印单菜品合并打印
        /// </summary>
        public bool PrintConsolidatedItemsOnJobList { get; set; }

        /// <summary>
        ///打印单拼写说明合并
        /// </summary>
        public bool PrintConsolidatedInstructionsOnJobList { get; set; }

        /// <summary>
        ///不合并每菜品到各自打印单
        /// </summary>
        public bool NotConsolidateForEachItemOnDifferentDockect { get; set; }

        /// <summary>
        ///不合并每项说明到各自打印单
        /// </summary>
        public bool NotConsolidateForEachInsOnDifferentDockect { get; set; }

        /// <summary>
        ///语音 course提示
        /// </summary>
        public bool PrintCourseItemVerbally { get; set; }

        /// <summary>
        ///打印命令单考虑三种情况
        /// 
        /// </summary>
        public bool PrintCourseAndSendIfNeed { get; set; }

        /// <summary>
        ///打印命令单nocourse=true 才按照按键打印
        /// 
        /// </summary>
        public bool PrintCourseWhenCalled { get; set; }

        /// <summary>
        ///仅在电话单上打印OnlineOrderNo
        /// 
        /// </summary>
        public bool PrintOnlineNoOnJobList { get; set; }

        /// <summary>
        ///打印标签订单号OnLabelJobList有则显示
        /// </summary>
        public bool PrintOrderNoOnLableJobList { get; set; }

        /// <summary>
        ///打印标签客户名称
        /// </summary>
        public bool PrintCustNameInsteadOnLabelJobList { get; set; }

        /// <summary>
        ///打印份数
        /// </summary>
        public bool PrintCopiesQtyOnJobList { get; set; }

        /// <summary>
        ///多项打印任务一次性都打印出来
        /// </summary>
        public bool SplitPrintMultiOrdered { get; set; }

        /// <summary>
        ///分别打印合并项目
        /// </summary>
        public bool SeparatePrintForMergedItems { get; set; }

        /// <summary>
        ///自动打印清单
        /// </summary>
        public bool AutoPrintCheckList { get; set; }

        /// <summary>
        ///清单打印桌号
        /// </summary>
        public bool PrintPickNoOnCheckList { get; set; }

        /// <summary>
        ///清单打印合计
        /// </summary>
        public bool PrintTotalOnCheckList { get; set; }

        /// <summary>
        ///发票上也仅仅打印新添加得菜单
        /// </summary>
        public bool OnlyPrintNewItemOnCheckList { get; set; }


        /// <summary>
        ///打印电话订单取件单
        /// </summary>
        public bool PrintPickupSlip { get; set; }

        /// <summary>
        ///在取件单上打印金额
        /// </summary>
        public bool PrintAmountOnPickupSlip { get; set; }

        /// <summary>
        ///POS终端打印开单
        /// </summary>
        public bool POSJobList { get; set; }

        /// <summary>
        ///POS终端打印发票
        /// </summary>
        public bool POSInvoice { get; set; }

        /// <summary>
        ///POS终端打印订单
        /// </summary>
        public bool POSOrderList { get; set; }

        /// <summary>
        ///快速销售自动打印清单
        /// </summary>
        public bool AutoPrintQuickChecklist { get; set; }

        /// <summary>
        ///快速销售自动打印发票
        /// </summary>
        public bool AutoPrintInvoice { get; set; }

        /// <summary>
        ///快速销售自动打印账单
        /// </summary>
        public bool AutoPrintBill { get; set; }

        /// <summary>
        ///快速销售自动打印开单
        /// </summary>
        public bool AutoPrintJobList { get; set; }

        /// <summary>
        ///快速销售自动打印桌号清单
        /// </summary>
        public bool AutoPrintTableChecklist { get; set; }

        /// <summary>
        ///快速销售自动打印外卖单
        /// </summary>
        public bool AutoPrintTakeAwayJobList { get; set; }

        /// <summary>
        ///快速销售自动打印外卖单账单
        /// </summary>
        public bool AutoPrintTakeAwayBill { get; set; }

        /// <summary>
        ///快速销售自动打印外卖单发票
        /// </summary>
        public bool AutoPrintTakeAwayInvoice { get; set; }

        /// <summary>
        ///快速销售自动打印外卖单订单
        /// </summary>
        public bool AutoPrintTakeAwayChecklist { get; set; }

        /// <summary>
        ///快速销售自动打印取单开单
        /// </summary>
        public bool AutoPrintPickUpJobList { get; set; }

        /// <summary>
        ///快速销售自动打印取单账单
        /// </summary>
        public bool AutoPrintPickUpBill { get; set; }

        /// <summary>
        ///快速销售自动打印取单发票
        /// </summary>
        public bool AutoPrintPickUpInvoice { get; set; }

        /// <summary>
        ///快速销售自动打印取单清单
        /// </summary>
        public bool AutoPrintPickUpChecklist { get; set; }

        /// <summary>
        ///快速销售自动打印送货开单
        /// </summary>
        public bool AutoPrintDeliveryJobList { get; set; }

        /// <summary>
        ///快速销售自动打印送货账单
        /// </summary>
        public bool AutoPrintDeliveryBill { get; set; }

        /// <summary>
        ///快速销售自动打印送货发票
        /// </summary>
        public bool AutoPrintDeliveryInvoice { get; set; }

        /// <summary>
        ///快速销售自动打印送货清单
        /// </summary>
        public bool AutoPrintDeliveryChecklist { get; set; }

        /// <summary>
        ///销售日报是否打印日期
        /// </summary>
        public bool PrintDateOnDailyReport { get; set; }

        /// <summary>
        ///销售日报是否打印作废项目
        /// </summary>
        public bool PrintVoidItemOnDailyReport { get; set; }

        /// <summary>
        ///只打印销售日报汇总信息
        /// </summary>
        public bool OnlyPrintSimpleFormatDailyReport { get; set; }

        /// <summary>
        ///销售日报打印非道具访问的次数
        /// </summary>
        public bool PrintNonSalesOpenDrawerOnDailyReport { get; set; }

        /// <summary>
        ///销售日报打印组菜分类
        /// </summary>
        public bool PrintGroupSalesOnDailyReport { get; set; }

        /// <summary>
        /// 在厨房screen上仅仅显示订单号的后两位
        /// </summary>
        public bool OnlyPrintLastTwoDigitalOrderNo { get; set; }

        /// <summary>
        /// The only int in this class. Map copies it unchanged, and it is 0 on an instance created
        /// without Map. Nothing here fixes its unit.
        /// </summary>
        public int KitchenScreenReminderTime { get; set; }

        /// <summary>
        /// Copies the profile's print switches one to one into a new ProfilePrintOption.
        /// PrintNoteOnBill, PrintCustomerNameOnJoblistTOP, AutoPrintQuickChecklist,
        /// AutoPrintTableChecklist, AutoPrintTakeAwayChecklist, AutoPrintPickUpChecklist and
        /// AutoPrintDeliveryChecklist are not in the initializer, so they read false on the result.
        /// The last two assignments follow a different order from the declarations, which does not
        /// matter for an object initializer. The string member shares the entity's reference, and
        /// since strings are immutable, that cannot change either object.
        /// </summary>
        public static ProfilePrintOption Map(Profile entity) => new ProfilePrintOption()
        {
            PrintTimeOnInvoice = entity.PrintTimeOnInvoice,
            PrintTableNo = entity.PrintTableNo,
            PrintZeroPriceItemOnInvoice = entity.PrintZeroPriceItemOnInvoice,
            PrintDiscountRateOnBill = entity.PrintDiscountRateOnBill,
            PrintBillNo = entity.PrintBillNo,
            PrintOrderNoOnTaxInvoice = entity.PrintOrderNoOnTaxInvoice,
            PrintSpellInstructionOnBill = entity.PrintSpellInstructionOnBill,
            PrintServicePeopleNameOnInvoice = entity.PrintServicePeopleNameOnInvoice,
            PrintCustomerDetailOnInvoice = entity.PrintCustomerDetailOnInvoice,
            DoNotPrintVoidItemOnInvoice = entity.DoNotPrintVoidItemOnInvoice,
            PrintOrderNumberOnBillTop = entity.PrintOrderNumberOnBillTop,
            PrintOrderNumberOnInvoiceTop = entity.PrintOrderNumberOnInvoiceTop,
            PrintGratuityFillInSpaceOnBill = entity.PrintGratuityFillInSpaceOnBill,
            PrintPaymentDetail = entity.PrintPaymentDetail,
            PrintInvoiceNo = entity.PrintInvoiceNo,
            PrintConsolidatedItemsOnInvoiceBill = entity.PrintConsolidatedItemsOnInvoiceBill,
            PrintConsolidatedInstructionsOnInvoiceBill = entity.PrintConsolidatedInstructionsOnInvoiceBill,
            PrintMembershipQrcodeOnBill = entity.PrintMembershipQrcodeOnBill,
            PrintMembershipDescriptionOnBill = entity.PrintMembershipDescriptionOnBill,
            PrintOnlineNoOnInvoiceBill = entity.PrintOnlineNoOnInvoiceBill,
            PrintOrderNoOnJobList = entity.PrintOrderNoOnJobList,
            PrintServiceOnJobList = entity.PrintServiceOnJobList,
            PrintCustomerNameOnJobList = entity.PrintCustomerNameOnJobList,
            DoNotPrintVoidItemsOnJobList = entity.DoNotPrintVoidItemsOnJobList,
            PrintPersonsOnJobList = entity.PrintPersonsOnJobList,
            PrintPriceOnJobList = entity.PrintPriceOnJobList,
            PrintIngredientsOnJobList = entity.PrintIngredientsOnJobList,
            PrintZeroQtyItemsOnJobList = entity.PrintZeroQtyItemsOnJobList,
            PrintOrderDateOnJobList = entity.PrintOrderDateOnJobList,
            InstructionItemsPrintToOwnPrinters = entity.InstructionItemsPrintToOwnPrinters,
            PrintReprintSymbolOnJobList = entity.PrintReprintSymbolOnJobList,
            PrintSeatNumberOnJobList = entity.PrintSeatNumberOnJobList,
            PrintSmallFontForInstructionItemOnJobList = entity.PrintSmallFontForInstructionItemOnJobList,
            PrintOpNameOnJobList = entity.PrintOpNameOnJobList,
            AutoSendJobListToScreen = entity.AutoSendJobListToScreen,
            PrintConsolidatedItemsOnJobList = entity.PrintConsolidatedItemsOnJobList,
            PrintConsolidatedInstructionsOnJobList = entity.PrintConsolidatedInstructionsOnJobList,
            NotConsolidateForEachItemOnDifferentDockect = entity.NotConsolidateForEachItemOnDifferentDockect,
            NotConsolidateForEachInsOnDifferentDockect = entity.NotConsolidateForEachInsOnDifferentDockect,
            PrintCourseItemVerbally = entity.PrintCourseItemVerbally,
            PrintCourseAndSendIfNeed = entity.PrintCourseAndSendIfNeed,
            PrintCourseWhenCalled = entity.PrintCourseWhenCalled,
            PrintOnlineNoOnJobList = entity.PrintOnlineNoOnJobList,
            PrintOrderNoOnLableJobList = entity.PrintOrderNoOnLableJobList,
            PrintCustNameInsteadOnLabelJobList = entity.PrintCustNameInsteadOnLabelJobList,
            PrintCopiesQtyOnJobList = entity.PrintCopiesQtyOnJobList,
            AutoPrintCheckList = entity.AutoPrintCheckList,
            PrintPickNoOnCheckList = entity.PrintPickNoOnCheckList,
            PrintTotalOnCheckList = entity.PrintTotalOnCheckList,
            OnlyPrintNewItemOnCheckList = entity.OnlyPrintNewItemOnCheckList,
            PrintPickupSlip = entity.PrintPickupSlip,
            PrintAmountOnPickupSlip = entity.PrintAmountOnPickupSlip,
            POSJobList = entity.POSJobList,
            POSInvoice = entity.POSInvoice,
            POSOrderList = entity.POSOrderList,
            AutoPrintInvoice = entity.AutoPrintInvoice,
            AutoPrintBill = entity.AutoPrintBill,
            AutoPrintJobList = entity.AutoPrintJobList,
            AutoPrintTakeAwayJobList = entity.AutoPrintTakeAwayJobList,
            AutoPrintTakeAwayBill = entity.AutoPrintTakeAwayBill,
            AutoPrintTakeAwayInvoice = entity.AutoPrintTakeAwayInvoice,
            AutoPrintPickUpJobList = entity.AutoPrintPickUpJobList,
            AutoPrintPickUpBill = entity.AutoPrintPickUpBill,
            AutoPrintPickUpInvoice = entity.AutoPrintPickUpInvoice,
            AutoPrintDeliveryJobList = entity.AutoPrintDeliveryJobList,
            AutoPrintDeliveryBill = entity.AutoPrintDeliveryBill,
            AutoPrintDeliveryInvoice = entity.AutoPrintDeliveryInvoice,
            PrintDateOnDailyReport = entity.PrintDateOnDailyReport,
            PrintVoidItemOnDailyReport = entity.PrintVoidItemOnDailyReport,
            OnlyPrintSimpleFormatDailyReport = entity.OnlyPrintSimpleFormatDailyReport,
            PrintNonSalesOpenDrawerOnDailyReport = entity.PrintNonSalesOpenDrawerOnDailyReport,
            PrintGroupSalesOnDailyReport = entity.PrintGroupSalesOnDailyReport,
            OnlyPrintLastTwoDigitalOrderNo = entity.OnlyPrintLastTwoDigitalOrderNo,
            KitchenScreenReminderTime = entity.KitchenScreenReminderTime,
            SplitPrintMultiOrdered=entity.SplitPrintMultiOrdered,
            SeparatePrintForMergedItems=entity.SeparatePrintForMergedItems 
        };
    }

}
