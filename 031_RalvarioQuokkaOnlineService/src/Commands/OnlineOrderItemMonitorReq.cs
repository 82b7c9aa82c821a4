using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Online.Service.Commands
{
    /// <summary>
    /// 订单商品
    /// </summary>
    public class OnlineOrderItemMonitorReq
    {
        /// <summary>
        /// 线上订餐单商品标识
        /// </summary>
        public string onlineItemId { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public int price { get; set; }
        /// <summary>
        /// 价目表编码，为非商品控制的 -1 为空 【 0 - 0的价目表，默认的价目表，系统价目表未启用时使用的便是这个价目表，它的加价规则和商品的原始金额一致。1-预设的第二个价目表编号 2-预设的第二个价目表编号】
        /// </summary>
        public int priceKind { get; set; }
        /// <summary>
        /// 份数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 套餐商品的价格覆盖
        /// </summary>
        public int packagePrice { get; set; }
        /// <summary>
        /// 兑换商品标记
        /// 若为真 - 情况：
        ///     1. 商品原价兑换无需支付金额 - 支付金额为0
        ///     2. 标记兑换商品作为积分商品类型统计
        /// 商品属性兑换 - 菜单data不提供数据， 菜品数据有效
        ///     1. 使用兑换得的积分来抵扣相应的金额 - 部分支付
        /// </summary>
        public bool pointExchangeItem { get; set; }
        /// <summary>
        /// 永正，Point核销的数量
        /// </summary>
        public decimal pointsRedeemItemQty { get; set; }

        /// <summary>
        /// 商品状态
        /// Normal - 1, Minus - 2, Refund - 4, Free - 8
        /// </summary>
        public ItemConditionEnum condition { get; set; }
        /// <summary>
        /// 预抵扣积分 -- 无用
        /// </summary>
        public int consumePoint { get; set; }
        /// <summary>
        /// 商品税率
        /// </summary>
        public int gstRate { get; set; }

        /// <summary>
        /// 序列号 -- echidna返回的序号 主键
        /// </summary>
        public int idNum { get; set; }

        /// <summary>
        /// 序列号 - 组合商品使用
        /// </summary>
        public string serialNo { get; set; }
        /// <summary>
        /// 父类序列号
        /// </summary>
        public string parentSerialNo { get; set; }
        /// <summary>
        /// 父商品编号
        /// </summary>
        public string parentItemCode { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string note { get; set; }
        /// <summary>
        /// 减免标记
        /// </summary>
        public bool voidFlag { get; set; }
        /// <summary>
        /// 兑换礼品券
        /// </summary>
        public bool giftFlag { get; set; }
        /// <summary>
        /// 会员折扣
        /// </summary>
        public int memberDiscountRate { get; set; }
    }
}
