namespace Ralvario.Quokka.Common.Enums
{
    /// <summary>
    /// What a channel payment pays for; stored as an int in channelpaymentactivity.PayPurpose,
    /// where 0 (the column default) is an ordinary order.
    /// </summary>
    public enum ChannelPayPurpose
    {
        Normal = 0,
        AccountPayment = 1,
    }
}
