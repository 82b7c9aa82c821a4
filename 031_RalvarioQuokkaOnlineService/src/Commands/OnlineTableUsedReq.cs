using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 买单 - 加菜
    /// </summary>
    public class OnlineTableUsedReq
    {
        /// <summary>
        /// 品牌Id
        /// </summary>
        public string merchantId { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string branchId { get; set; }
        /// <summary>
        /// 线上订餐单订单号
        /// </summary>
        public List<string> onlineOrderSnList { get; set; }
    }
}
