using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 加菜 - 传付
    /// </summary>
    public class OnlineOrderItemHeadMonitorReq
    {
        /// <summary>
        /// 品牌ID
        /// </summary>
        public string merchantId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string branchId { get; set; }
        /// <summary>
        /// 订单流水号
        /// </summary>
        public string orderSn { get; set; }
        /// <summary>
        /// 在线小票号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 原单种子
        /// </summary>
        public string orderVersion { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public int totalAmount { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public int payAmount { get; set; }
        /// <summary>
        /// 挂账款项
        /// </summary>
        public bool credit { get; set; }
        /// <summary>
        /// 套餐优惠
        /// </summary>
        public int packageAmount { get; set; }
        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
        /// <summary>
        /// 台号集合
        /// </summary>
        public string teamTables { get; set; }

        /// <summary>
        /// 订单商品集合
        /// </summary>
        public IList<OnlineOrderItemMonitorReq> orderItemList { get; set; }
    }
}
