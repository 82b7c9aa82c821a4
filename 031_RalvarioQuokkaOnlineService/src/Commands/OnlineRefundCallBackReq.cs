using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 预付款退款结果 - 买单
    /// </summary>
    public class OnlineRefundCallBackReq
    {
        /// <summary>
        /// 门店ID
        /// </summary>
        public string branchId { get; set; }

        /// <summary>
        /// 退款申请aplyIdList
        /// </summary>
        public List<long> applyIdList { get; set; }

        /// <summary>
        /// 完成本地退款
        /// </summary>
        public int syncLocalState { get; set; }

        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
    }
}
