namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 加菜 - 传付
    /// </summary>
    public class OnlineOrderSimpleDataMonitorReq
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
        /// 订单流水号
        /// </summary>
        public string orderSn { get; set; }
        /// <summary>
        /// 在线小票号
        /// </summary>
        public string invoiceNo { get; set; }
        /// <summary>
        /// 客户人数
        /// </summary>
        public int persons { get; set; }
        /// <summary>
        /// 小孩人数
        /// </summary>
        public int kids { get; set; }
        /// <summary>
        /// 原单种子
        /// </summary>
        public string orderVersion { get; set; }
        /// <summary>
        /// 台号
        /// </summary>
        public string tableNo { get; set; }

        /// <summary>
        /// 消费税
        /// </summary>
        public int gst { get; set; }
        /// <summary>
        /// 实际金额
        /// </summary>
        public int payAmount { get; set; }
        /// <summary>
        /// 服务费
        /// </summary>
        public int serviceCharge { get; set; }
        /// <summary>
        /// 其它费用
        /// </summary>
        public int otherCharge { get; set; }
        /// <summary>
        /// 附加费
        /// </summary>
        public int surCharge { get; set; }
        /// <summary>
        /// 特殊费用
        /// </summary>
        public int specialCharge { get; set; }
        /// <summary>
        /// 套餐优惠
        /// </summary>
        public int packageAmount { get; set; }

        /// <summary>
        /// 小费
        /// </summary>
        public int tips { get; set; }
        /// <summary>
        /// 积分抵扣
        /// </summary>
        public int pointDeduction { get; set; }
        /// <summary>
        /// 预抵扣积分
        /// 参考商品层级的 consumePoint
        /// </summary>
        public int consumePoint { get; set; }

        /// <summary>
        /// 优惠券
        /// </summary>
        public string couponId { get; set; }
        /// <summary>
        /// 优惠券抵扣
        /// </summary>
        public int couponDeduction { get; set; }
        /// <summary>
        /// 会员折扣金额
        /// </summary>
        public int memberDiscountAmount { get; set; }
        /// <summary>
        /// 操作者
        /// </summary>
        public string operateBy { get; set; }
        /// <summary>
        /// 手工折扣标记 -- 无用
        /// </summary>
        public int manualServiceRate { get; set; }
    }
}
