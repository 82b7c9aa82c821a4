namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 加菜 - 传付
    /// </summary>
    public class OnlineOrderApproveItemReq
    {
        /// <summary>
        /// 线上订餐单标识
        /// </summary>
        public string onlineItemId { get; set; }
        /// <summary>
        /// 商品序列号
        /// </summary>
        public int idNum { get; set; }
    }
}
