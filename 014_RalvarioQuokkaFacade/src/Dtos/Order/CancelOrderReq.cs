using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos.Order
{
    /// <summary>
    /// CreateBy and Reason default to empty strings, so omitted values read as empty. OrderNo has
    /// no default.
    /// </summary>
    public class CancelOrderReq
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 员工
        /// </summary>
        public string CreateBy { get; set; } = string.Empty;

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; } = string.Empty;
    }
}
