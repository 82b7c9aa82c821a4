using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Commands
{
    /// <summary>
    /// 验证订单，校验命令
    /// </summary>
    public class PayCommand
    {
        /// <summary>
        /// 账单号
        /// </summary>
        [Required]
        public string OrderNo { get; set; }
        /// <summary>
        /// 台号（如果Paychecker传的话，说明要清台的）
        /// </summary>
        public string TableNo { get; set; }
        /// <summary>
        /// 操作员(必输)
        /// </summary>
        [Required]
        public string OpName { get; set; }
        /// <summary>
        /// 操作机台(必输)
        /// </summary>
        [Required]
        public string MachineID { get; set; }
        /// <summary>
        /// 账单版本戳(必输)
        /// </summary>
        [Required]
        public string OrderVersion { get; set; }
        /// <summary>
        /// 小费
        /// </summary>
        public decimal Tips { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal ChangeAmount { get; set; }

        /// <summary>
        /// 四舍五入金额
        /// </summary>
        public decimal RoundingAmount { get; set; }
        /// <summary>
        /// 押金
        /// </summary>
        public decimal PledgeAmount { get; set; }

        /// <summary>
        /// 收款方式（墨西哥用）
        /// </summary>
        public PayTypeEnum PayType { get; set; }
        /// <summary>
        /// 支付方式列表
        /// </summary>
        public IList<PayAcctItem> PaymentItems { get; set; }

        /// <summary>
        /// 是否后付（demo墨西哥用）
        /// </summary>
        public string Channel { get; set; }

        public SourceKindEnum OpFrom { get; set; }

        public long? GuestId { get; set; }
        public string CustomerName { get; set; }

        /// <summary>
        /// Member balance and points data used with the payment.
        /// </summary>
        public MemberInfoCommand MemberInfo { get; set; }

        /// <summary>
        /// 支付坎是否来自线上渠道
        /// </summary>
        /// <returns></returns>
        public bool FromOnline()
        {
            // Online channels are recognised only by these exact, case sensitive MachineID values.
            return "ONLINE" == MachineID || "Deliverect" == MachineID || "EASI" == MachineID || "UBER" == MachineID;
        }

        /// <summary>
        /// 锁键
        /// </summary>
        public string LockKey => MachineID + OpName;
    }
}
