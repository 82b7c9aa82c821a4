using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Queries.OnlineOrder
{
    /// <summary>
    /// Snapshot sent for order monitoring; latestUpdatedAt lets the receiver compare freshness.
    /// </summary>
    public class OnlineOrderMonitorRequest
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string orderSn { get; set; }
        public string invoiceNo { get; set; }
        /// <summary>
        /// 上次更新时间
        /// </summary>
        public long latestUpdatedAt { get; set; }
        public OnlineOrderPaymentRequest paymentInfo { get; set; }
        public List<OnlineOrderItemRequest> orderItemList { get; set; }
    }
    public class OnlineOrderItemRequest
    {
        /// <summary>
        /// 菜品标识，识别外卖平台菜品，外卖平台菜品唯一标识，如美团的APP端商品ID
        /// </summary>
        public string itemCode { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public int price { get; set; }
        /// <summary>
        /// 价格类型 1=原价 2=特价
        /// </summary>
        public int priceKind { get; set; }
        /// <summary>
        /// 菜品自增号
        /// </summary>
        public int idNo { get; set; }
        /// <summary>
        /// 是否已退部分。
        /// HQ无法返回本字段，需Eagle\POS自己维护是否已退，UPD 2023-7-7
        /// </summary>
        public bool voidFlag { get; set; }
    }
    /// <summary>
    /// A public field, not a property; it defaults to 0 when unset.
    /// </summary>
    public class OnlineOrderPaymentRequest
    {
        /// <summary>
        /// 实付金额。
        /// 尾数调整前的实付金额
        /// </summary>
        public int paidAmount = 0;
    }
}
