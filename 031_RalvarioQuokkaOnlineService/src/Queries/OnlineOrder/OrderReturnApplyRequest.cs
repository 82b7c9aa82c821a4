/*
 * Describes a return application for one invoice. The header carries merchant, branch, invoice,
 * business type and operator, and exchangeList holds one OrderReturnItemRequest per line item.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Queries.OnlineOrder
{
    public class OrderReturnApplyRequest
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string invoiceNo { get; set; }
        public int buzType { get; set; }
        public string operateBy { get; set; }
        public List<OrderReturnItemRequest> exchangeList { get; set; }
    }
    public class OrderReturnItemRequest
    {
        //销售订单外卖菜品自增Id
        public long skuId { get; set; }
        /// <summary>
        /// qty is nullable, so an item may be sent without any quantity.
        /// </summary>
        public int? qty { get; set; }
        public string productName { get; set; }
        public int changeType { get; set; }
        public long relatedApplyId { get; set; }
    }
}
