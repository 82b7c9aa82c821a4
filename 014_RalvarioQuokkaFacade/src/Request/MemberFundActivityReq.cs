/*
 * Describes a member fund movement: customer ID and member code, related business ID, activity
 * type, an integer amount, the operator, customer name, machine and the payment items behind it.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class MemberFundActivityReq
    {

        public long CustomerId { get; set; }

        public string MemberCode { get; set; }

        /// <summary>
        /// 业务 id
        /// </summary>
        public string RelateBusinessId { get; set; }

        /// <summary>
        /// 资金流水类型
        /// </summary>
        public int ActivityType { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public int Amount { get; set; }

        public string OperateBy { get; set; }
        public string CustomerName { get; set; }
        public string MachineID { get; set; }
        /// <summary>
        /// Each item is a FundPaymentReq, whose amount and surcharge are integers as well.
        /// </summary>
        public System.Collections.Generic.IList<FundPaymentReq> PaymentItems { get; set; }
    }
}
