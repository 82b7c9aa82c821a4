using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// Looks up source types for several online orders of one merchant and branch in a single
    /// request.
    /// </summary>
    public class OnlineOrderSourceTypeReq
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
        /// 线上订餐商单号
        /// </summary>
        public List<string> onlineOrderSnList { get; set; }
    }
}
