namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder
{
    /// <summary>
    /// Pairs an online order with its source type code.
    /// </summary>
    public class OnlineOrderSourceTypeDTO
    {
        /// <summary>
        /// 线上订单Id
        /// </summary>
        public string OnlineOrderId { get; set; }
        /// <summary>
        /// 订单来源 -- 3外卖, 8A扫描, 9B扫描, 10预约 ,12在线点餐
        /// </summary>
        public int sourceType { get; set; }
    }
}
