using System.Collections.Generic;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Request
{
    /// <summary>
    /// Refund of an amount of an order through one payment method. IDNo names the paid row being
    /// refunded (0 for none, e.g. cash). RefundGst is used as given unless CalGstByServer is set,
    /// when the server works it out from the order's GST rate. ChangeCridt puts the order back on
    /// credit after the refund.
    /// </summary>
    public class OrderRefundReq
    {
        public string PayBy { get; set; }

        public decimal RefundAmount { get; set; }

        public int IDNo { get; set; }

        public decimal RefundGst { get; set; }

        public bool CalGstByServer { get; set; }

        public bool ChangeCridt { get; set; }

        public string OpName { get; set; }

        public string MachineID { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// 退款方式：按菜品退款时 RefundItems 列出退的菜品和数量
        /// </summary>
        public RefundMethod? RefundMethod { get; set; }

        public IList<RefundItem> RefundItems { get; set; }
    }
}
