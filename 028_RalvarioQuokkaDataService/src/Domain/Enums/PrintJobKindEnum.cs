namespace Ralvario.Quokka.Data.Service.Domain.Enums;

/// <summary>
/// Print job kinds, stored as a number. Value 17 is OTHERS; existing values must not be shifted.
/// </summary>
public enum PrintJobKindEnum
{
    /// <summary>
    /// 打印作业清单
    /// </summary>
    PrintJobList = 0,

    /// <summary>
    /// 打印帐单
    /// </summary>
    PrintBill = 1,

    /// <summary>
    /// 打印发票
    /// </summary>
    PrintInvoice = 2,

    /// <summary>
    /// 打印对账清单
    /// </summary>
    PrintCheckList = 3,

    /// <summary>
    /// 打印取货单
    /// </summary>
    PrintPickupSlip = 4,

    /// <summary>
    /// 打印凭证单
    /// </summary>
    PrintVoucher = 5,

    /// <summary>
    /// 打印带货单
    /// </summary>
    PrintGoWithMessage = 6,

    /// <summary>
    /// 打开钱匣
    /// </summary>
    OpenCashDraw = 7,
    /// <summary>
    /// 打印停车凭条
    /// </summary>
    PrintParkingVoucher = 8,
    /// <summary>
    /// 打印礼品卡支付
    /// </summary>
    PrintGiftCardPayment = 9,

    /// <summary>
    /// 填出现金打印作业
    /// </summary>
    PayOut = 10,

    /// <summary>
    /// 日结报表打印作业
    /// </summary>
    DailyReport = 11,

    /// <summary>
    /// 打印测试页作业
    /// </summary>
    PrintTestPage = 12,
    /// <summary>
    /// EFT付款收据打印
    /// </summary>
    EftReceipt = 13,
    /// <summary>
    /// EFT付款签名打印
    /// </summary>
    EftSignature = 14,
    /// <summary>
    /// 押金付款打印
    /// </summary>
    PrintDepositPayment = 15,

    /// <summary>
    /// 完成打印作业清单
    /// </summary>
	KdsDonePrintJobList = 16,

    /// <summary>
    /// 现金申报
    /// </summary>
    CashDeclaration = 18,
    /// <summary>
    /// Other jobs, such as a service call from a message (014 MessiFacade).
    /// </summary>
    OTHERS = 17,

    /// <summary>
    /// These three kinds have no summary here.
    /// </summary>
    CashFloat = 19,
    CourseJobList = 20,
    TakingDetail=21,
    // Kinds the print and payment facades name besides the above.
    Settle = 22,
    ItemDockingPicking = 23,
    BackPrintText = 24,
    Initial = 25
}
