using System;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Nullable fields let a caller change only some parts of a payment.
    /// </summary>
    public class UpdatePaymentReq
    {
        /// <summary>
        /// 支付日期和交易时间
        /// </summary>
        public DateTime? AccountDate { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PayBy { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal? PaidAmount { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OpName { get; set; }
        public string MachineID { get; set; }
    }
}
