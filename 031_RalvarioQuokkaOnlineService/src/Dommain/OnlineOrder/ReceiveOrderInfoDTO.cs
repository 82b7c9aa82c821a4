using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder
{
    /// <summary>
    /// 在线订餐 -- 微服务委托拿单
    /// </summary>
    public class ReceiveOrderInfoDTO
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderId { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderSn { get; set; }
        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 配送方式
        /// </summary>
        public int? DeliveryMethod { get; set; }

        /// <summary>
        /// 配送方式描述
        /// </summary>
        public string DeliveryMethodDesc { get; set; }

        /// <summary>
        /// 配送费用
        /// </summary>
        public decimal DeliveryFee { get; set; }

        /// <summary>
        /// 实付款金额
        /// </summary>
        public decimal PayAmount { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public int? PaymentMethod { get; set; }

        /// <summary>
        /// 支付方式（描述）
        /// </summary>
        public string PaymentMethodDesc { get; set; }

        /// <summary>
        /// 订单状态
        /// 1-待支付, 2-待发货, 3-待收货, 4-已完成, 5-已取消
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 订单状态描述
        /// </summary>
        public string StatusDesc { get; set; }

        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string ReceiverName { get; set; }

        /// <summary>
        /// 收货人电话
        /// </summary>
        public string ReceiverPhone { get; set; }

        /// <summary>
        /// 收货人邮编
        /// </summary>
        public string ReceiverPostCode { get; set; }

        /// <summary>
        /// 收货人所在城市
        /// </summary>
        public string ReceiverCity { get; set; }

        /// <summary>
        /// 收货人所在省份
        /// </summary>
        public string ReceiverProvince { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string ReceiverDetailAddress { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string DetailAddress { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// 取餐编号
        /// </summary>
        public string PickupNo { get; set; }

        /// <summary>
        /// 下单时间
        /// </summary>
        public long OrderTime { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public long? PaymentTime { get; set; }

        /// <summary>
        /// 是否已支付
        /// </summary>
        public bool PaidFlag { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public string InvoiceNo { get; set; }

        /// <summary>
        /// 订单类型
        /// 1-堂食订单, 2-外带订单, 3-外卖订单, 4-员工餐
        /// </summary>
        public int OrderType { get; set; }

        /// <summary>
        ///接单餐别
        /// </summary>
        public int MealType { get; set; }

        /// <summary>
        /// 订单类型 - 描述
        /// </summary>
        public string OrderTypeDesc { get; set; }

        /// <summary>
        /// 自动接单
        /// </summary>
        public bool AutoTakeOrder { get; set; }

        /// <summary>
        /// 来源方式
        /// </summary>
        public int SourceType { get; set; }
        /// <summary>
        /// 来源方式描述
        /// </summary>
        public string SourceTypeDesc { get; set; }

        /// <summary>
        /// Dda接单状态
        /// </summary>
        public bool DdaReceivingStatus { get; set; }

        /// <summary>
        /// 送货地址 -- 用来保存门店返回的
        /// </summary>
        public string ReceiverAddress { get; set; }

        /// <summary>
        /// 自提时间字段
        /// </summary>
        public string PickUpTime { get; set; }

        /// <summary>
        /// 餐桌
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 客户人数
        /// </summary>
        public int persons { get; set; }
        /// <summary>
        /// 小孩人数
        /// </summary>
        public int kids { get; set; }
        /// <summary>
        /// 服务费用
        /// </summary>
        public decimal ServiceCharge { set; get; }
        /// <summary>
        /// 优惠类型,1 - ohh 优惠 ， 2 - 品牌优惠
        /// </summary>
        public int CouponType { get; set; }

        /// <summary>
        /// 服务费比例%
        /// </summary>
        public decimal ServiceChargeRate { set; get; }
        /// <summary>
        /// 其它费用
        /// </summary>
        public decimal OtherCharge { set; get; }
        /// <summary>
        /// 其它费用比例%
        /// </summary>
        public decimal OtherChargeRate { set; get; }
        /// <summary>
        /// GST金额
        /// </summary>
        public decimal Gst { set; get; }
        /// <summary>
        /// GST是否包含在金额中
        /// </summary>
        public bool PriceIncludesGST { set; get; }
        /// <summary>
        /// 当前GST税率
        /// </summary>
        public decimal CurrentGstRate { set; get; }
        /// <summary>
        /// 包装费用
        /// </summary>
        public decimal PackageCharge { set; get; }
        /// <summary>
        /// 附加费
        /// </summary>
        public decimal Surcharge { set; get; }
        /// <summary>
        /// 特殊费用
        /// </summary>
        public decimal SpecialCharge { get; set; }
        /// <summary>
        /// 余额抵扣
        /// </summary>
        public decimal BalanceDeduction { set; get; }
        /// <summary>
        /// 使用折扣金额
        /// </summary>
        public decimal DollarDiscount { set; get; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundAmount { set; get; }
        /// <summary>
        /// 折扣类型
        /// </summary>
        public int? DiscountKind { set; get; }
        /// <summary>
        /// 折扣比例 -- 百分比
        /// </summary>
        public decimal DiscountPercent { get; set; }
        /// <summary>
        /// 使用积分抵扣
        /// </summary>
        public decimal TotalRedeemPoints { set; get; }
        /// <summary>
        /// 所使用兑换积分折算的金额
        /// </summary>
        public decimal RedeemPointsEqAmount { set; get; }
        /// <summary>
        /// 优惠券ID
        /// </summary>
        public string VoucherID { set; get; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal VoucherAmount { set; get; }
        /// <summary>
        /// 会员折扣金额
        /// </summary>
        public decimal MemberDiscountAmount { get; set; }
        /// <summary>
        /// 会员标识
        /// </summary>
        public string MemberCode { get; set; }
        /// <summary>
        /// 预期备餐时间
        /// </summary>
        public long? ExceptPrepareTime { get; set; }
        /// <summary>
        /// 预期送达时间
        /// </summary>
        public long? ExceptDeliveryTime { get; set; }
        /// <summary>
        /// 订单版本号
        /// </summary>
        public string OrderVersion { get; set; }
        /// <summary>
        /// 配送服务名称
        /// </summary>
        public string DeliveryName { get; set; }
        /// <summary>
        /// 是否优先结帐
        /// </summary>
        public bool dineInPriorityCheckout { get; set; }
        /// <summary>
        /// 下单日期时间
        /// </summary>
        public string OrderDate { get; set; }
        /// <summary>
        /// 接单时间
        /// </summary>
        public long? ExcRecvTime { get; set; }
        /// <summary>
        /// 接单时间
        /// </summary>
        public string ExcRecvTimeDesc { get; set; }

        /// <summary>
        /// 第三方平台订单ID
        /// </summary>
        public string ChannelOrderId { get; set; }

        /// <summary>
        /// 第三方平台订单编号
        /// </summary>
        public string ChannelOrderDisplayId { get; set; }
        /// <summary>
        /// 第三方平台渠道
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 订单标签,在支持Grab支付时作为关联交易码BbzInfo(delivery-1, DineOut-2, Takeaway-3)
        /// </summary>
        public string RelatedBuzNo { get; set; }

        /// <summary>
        /// 余额退款成功与否 -- true成功,false失败
        /// </summary>
        public bool? RefundSuccess { get; set; } = false;
        /// <summary>
        /// 小费金额
        /// </summary>
        public decimal Tips { get; set; }
        /// <summary>
        /// 礼品卡使用金额 推送后台应该减掉此金额
        /// </summary>
        public decimal GiftCardUseAmount { get; set; }
        /// <summary>
        /// 礼品卡号
        /// </summary>
        public string CardCode { get; set; }
        /// <summary>
        /// 储值余额
        /// </summary>
        public decimal DepositBalance { get; set; }
        /// <summary>
        /// 积分余额
        /// </summary>
        public decimal PointsBalance { get; set; }

        /// <summary>
        /// 菜品
        /// </summary>
        public List<ReceiveOrderItemDTO> ProductList { get; set; }
    }

    /// <summary>
    /// 在线订餐拿单 -- 商品信息
    /// </summary>
    public class ReceiveOrderItemDTO
    {
        /// <summary>
        /// 订单中的 ItemID
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 菜品分类
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public string ProductDesc { get; set; }

        /// <summary>
        /// 菜品数量
        /// </summary>
        public decimal Qty { get; set; }

        /// <summary>
        /// 菜品单价
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 菜品总的支付金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 组合时的单价
        /// </summary>
        public decimal PackagePrice { get; set; }
        /// <summary>
        /// 选择的价格等级
        /// </summary>
        public int PriceKind { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string SubDescription { get; set; }
        /// <summary>
        /// 商品类型 -- 1: 正常，3: 菜品组合, 5: 礼品券, 6: 折扣券, 7:挂账
        /// </summary>
        public int ItemType { get; set; }

        /// <summary>
        /// 商品类型描述
        /// </summary>
        public string ItemTypeDesc { get; set; }

        /// <summary>
        /// 退菜的数量
        /// </summary>
        public int ReturnQty { get; set; }
        /// <summary>
        /// 是否选中了可选菜
        /// </summary>
        public bool Instruction { get; set; }
        /// <summary>
        /// 商品状态 1 - 正常(Normal); 2 - 减(Minus); 4 - 退(Refund); 8 - 免(Free) 16 – 送(certain);
        /// </summary>
        public int? Condition { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 商品税率
        /// </summary>
        public decimal TaxRate { get; set; }

        /// <summary>
        /// 兑换商品
        /// </summary>
        public bool RedeemItem { get; set; }

        /// <summary>
        /// 兑换积分
        /// </summary>
        public decimal RedeemPoints { get; set; }

        /// <summary>
        /// 套餐特殊值(json 字符串)
        /// </summary>
        public string SpecialOrder { get; set; }

        /// <summary>
        /// 序列号 -- echidna返回的序号 主键
        /// </summary>
        public int IdNum { get; set; }

        /// <summary>
        /// 接单状态
        /// </summary>
        public bool ReceivingStatus { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 父菜品序号
        /// </summary>
        public string ParentSerialNo { get; set; }
        /// <summary>
        /// 父菜品号
        /// </summary>
        public string ParentProductCode { get; set; }

        /// <summary>
        /// 该商品中的积分兑换商品的数量
        /// </summary>
        public decimal PointsRedeemItemQty { get; set; }
    }
}
