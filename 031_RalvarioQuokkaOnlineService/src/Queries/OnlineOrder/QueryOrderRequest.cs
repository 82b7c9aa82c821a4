/*
 * Gathers filters for an order query. Every field is a reference or nullable type, so each filter
 * can be left unset, including the status list, the creation date (a long) and the paging values.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Queries.OnlineOrder
{
    /// <summary>
    /// 订单查询条件
    /// </summary>
    public class QueryOrderRequest
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public List<int> statusList { get; set; }
        public string orderSn { get; set; }
        public int? deliveryMethod { get; set; }
        public string customer { get; set; }
        public string phone { get; set; }
        public string pickUpNo { get; set; }
        public long? createDate { get; set; }
        public string receiverPhone { get; set; }
        public int? page { get; set; }
        public int? pageSize { get; set; }
    }
}
