namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums
{
    /// <summary>
    /// How an online refund is paid back (OnlineRefundApplyDTO.RefundType). Cash and deposit card
    /// refunds are made locally; any other type was refunded by the cloud itself.
    /// </summary>
    public enum OnlineRefundTypeEnum
    {
        Cash = 1,
        DepositCard = 2,
    }
}
