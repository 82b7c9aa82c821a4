namespace Ralvario.Quokka.Facade.Response.OnlineOrder
{
    /// <summary>
    /// Result of placing an online order. OrderNo can be up to 20 + 1 + 29 = 50 characters, which
    /// storage must allow for.
    /// </summary>
    public class PlaceOrderResp
    {
        /// <summary>
        /// invoice no(the value come from machineId up to 20 characters + '-' + order no up to 29 characters)
        /// </summary>
        public string? OrderNo { get; set; }

        /// <summary>
        /// third party order no
        /// </summary>
        public string? OnlineOrderId { get; set; }
    }
}
