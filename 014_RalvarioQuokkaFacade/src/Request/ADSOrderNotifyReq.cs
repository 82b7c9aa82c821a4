using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// 订单通知请求
    /// </summary>
    public class ADSOrderNotifyReq
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [Required]
        public string OrderNo { get; set; }
    }
}
