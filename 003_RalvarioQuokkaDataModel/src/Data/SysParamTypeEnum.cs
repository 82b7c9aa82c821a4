namespace Ralvario.Quokka.DataModel.Data
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public enum SysParamTypeEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 课程
        /// </summary>
        Course = 1,

        /// <summary>
        /// RoyalPay
        /// </summary>
        RoyalPay = 2,

        /// <summary>
        /// 多语言的条件
        /// </summary>
        MultiLanguageCond = 3,

        /// <summary>
        /// 语言
        /// </summary>
        Languages = 4,

        /// <summary>
        /// 是否开启餐桌暂存
        /// </summary>
        Hold = 5,

        /// <summary>
        /// 餐桌时间限制
        /// </summary>
        TableTimeLimit = 6,

        /// <summary>
        /// 开启操作员、服务员
        /// </summary>
        People = 7,

        /// <summary>
        /// 开启KDS
        /// </summary>
        KDS = 8,

        /// <summary>
        /// RalvarioTO会员余额支付
        /// </summary>
        RalvarioTOBalance = 9,

        /// <summary>
        /// 自动分配就餐时间
        /// </summary>
        AssignDineTime = 10,

        /// <summary>
        /// 账单处理
        /// </summary>
        CheckOut = 11,

        /// <summary>
        /// 考勤参数配置
        /// </summary>
        Attendance = 12,

        /// <summary>
        /// 自助点餐
        /// </summary>
        Kiosk = 13,

        /// <summary>
        /// RalvarioPos
        /// </summary>
        RalvarioPos = 14,

        /// <summary>
        /// 会员背景图设置
        /// </summary>
        MemberBackImage = 15,

        /// <summary>
        /// 无瑕注册会员背景图设置
        /// </summary>
        JoinMemberBackImage = 16,

        /// <summary>
        /// 定时上传消费记录
        /// </summary>
        Quartz = 17,

        /// <summary>
        /// 打印配置
        /// </summary>
        PrintOptions = 18,

        /// <summary>
        /// 信息配置分店配置
        /// </summary>
        ProfileBranch = 19,

        /// <summary>
        /// paylinx支付配置
        /// </summary>
        PayLinx = 20,

        /// <summary>
        /// 对接万应支付配置信息
        /// </summary>
        OmiPay = 21,

        /// <summary>
        /// 分馆通用id字段
        /// </summary>
        BranchUniqueId = 22,

        /// <summary>
        /// Shopback
        /// </summary>
        Shopback = 23,

        /// <summary>
        /// 支付扩展
        /// </summary>
        PaymentExtend = 24,

        /// <summary>
        /// 打印样式
        /// </summary>
        PrintFormat = 25,
        /// <summary>
        /// Xero
        /// </summary>
        Xero = 26,

        /// <summary>
        /// 表数据同步完整性记录和恢复配置
        /// </summary>
        SyncTableLogRecover = 27,
        /// <summary>
        /// 报表导出配置
        /// </summary>
        Report = 28,
        /// <summary>
        /// Huepay
        /// </summary>
        Huepay = 29,
        /// <summary>
        /// 折扣限制
        /// </summary>
        DiscountLimit = 30,
        /// <summary>
        /// 脚本备份表
        /// </summary>
        DBBackup = 31,
        /// <summary>
        /// 计量单位
        /// </summary>
        MeasureUnit = 32,
        /// <summary>
        /// 现金申报
        /// </summary>
        CashDeclarationSetting = 33,
        ServiceCallType = 34,
        CallerIconPath = 35,
        FaceRecognition = 36,
        // Groups that callers name; each is stored as the type of the parameters it
        // holds (the upgrade scripts seed HOLD_ENABLED as 5, AutoPrintTableChecklist as 18, ...).
        COMMON = Course,
        MAIN = Course,
        Print = Course,
        EFTPOS = RoyalPay,
        TimingSetting = Hold,
        POS = Hold,
        TableTrackingSetting = TableTimeLimit,
        CustomerSetting = People,
        KDSSetting = KDS,
        ZiitoSetting = RalvarioTOBalance,
        AssignTimeSetting = AssignDineTime,
        CheckoutSetting = CheckOut,
        System = CheckOut,
        EXTMobilePAYMENT = CheckOut,
        UserSetting = Attendance,
        TableSetting = Kiosk,
        SystemSetting = RalvarioPos,
        EXTSECURITYPARAMS = RalvarioPos,
        CRMSetting = MemberBackImage,
        MemberImage = MemberBackImage,
        R = MemberBackImage,
        CRMJoinMemberSetting = JoinMemberBackImage,
        MemberImageOnJoin = JoinMemberBackImage,
        S = JoinMemberBackImage,
        SysCommon = Quartz,
        PrintSetting = PrintOptions,
        BusinessComponent = PrintOptions,
        PROFILE_PRINT = PrintOptions,
        EXTPRINTOPTIONEXTPARAMS = PrintOptions,
        PayLinxAuth = PayLinx,
        OmiPayAuth = OmiPay,
        BranchBasicInfo = BranchUniqueId,
        ShopbackConfig = Shopback,
        PaymentUpsell = Shopback,
        Profile = Shopback,
        PrintLabelSetting = PrintFormat,
        ProfilePrintFormat = PrintFormat,
        Printer = PrintFormat,
        EXTPRINTFORMATEXTPARAMS = PrintFormat,
        XeroSetting = Xero,
        XERO_CONFIG = Xero,
        AutoSyncSetting = SyncTableLogRecover,
        ReportSetting = Report,
        EFTPOSPrintReceipt = Report,
        Payment = Report,
        ADVMobilePAYMENTPARAMS = Report,
        HuepayAuth = Huepay,
        EXTBUSINESSFUNCTIONPARAMS = MeasureUnit,
        /// <summary>
        /// 其他
        /// </summary>
        Other = 99
    }
}
