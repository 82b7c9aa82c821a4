using System;

namespace Ralvario.Quokka.Facade.Dtos.GiftCard
{
    /// <summary>
    /// Record of one gift card sale. CardAmount excludes tax while PaidAmount is what the customer
    /// paid, so the two can differ.
    /// </summary>
    public class GiftCardSaleDTO
    {
        /// <summary>
        /// 礼品卡卡号
        /// </summary>
        public string GiftCardID { get; set; }

        /// <summary>
        /// 礼品卡金额(减去税率)
        /// </summary>
        public decimal CardAmount { get; set; }

        /// <summary>
        /// 购买生效日期
        /// </summary>
        public DateTime SalesDate { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime ExpireDate { get; set; }

        /// <summary>
        /// 客户支付金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        ///付款方式
        /// </summary>
        public string PaymentMethod { get; set; }

        /// <summary>
        ///售卖员工
        /// </summary>
        public string OpName { get; set; }

        /// <summary>
        /// 售卖机器
        /// </summary>
        public string MachineID { get; set; }
    }
}
