namespace Ralvario.Quokka.Order.Service.Domain.Enums
{
    /// <summary>
    /// 订单类型
    /// </summary>
    public enum OrderTypeEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 堂食
        /// </summary>
        TableServiceDineIn = 1,
        /// <summary>
        /// 外卖自取
        /// </summary>
        PhoneOrderTakeaway = 2,
        /// <summary>
        /// 送餐（到付）
        /// </summary>
        PhoneOrderDelivery = 3,
        /// <summary>
        /// PhoneOrder pickup（已付）
        /// </summary>
        PhoneOrderPickUp = 4,
        /// <summary>
        /// 快餐自取
        /// </summary>
        QuickSaleTakeaway = 5,
        /// <summary>
        /// Quick sale, as the job list settings name it (POSJobList, AutoPrintQuickChecklist).
        /// </summary>
        Quick = QuickSaleTakeaway,
        // Types the checkout, merge and invoice screens name besides the above.
        TakeOut = 6,
        Express = 7,
        Tablet = 8,
        FreeCheckIn = 9
    }
}
