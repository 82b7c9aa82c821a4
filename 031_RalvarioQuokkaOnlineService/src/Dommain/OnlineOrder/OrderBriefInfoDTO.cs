namespace Ralvario.Quokka.Online.Service.Dommain.OnlineOrder
{
    /// <summary>
    /// 在线订餐 -- 微服务委托拿单返回的订单信息
    /// </summary>
    public class OrderBriefInfoDTO
    {
        /// <summary>
        /// echidna订单ID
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
        /// 接单时间
        /// </summary>
        public long? ExcRecvTime { get; set; }
        /// <summary>
        /// 出餐时间
        /// </summary>
        public long? ExcDeliveryTime { get; set; }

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
        /// 订单标签,外卖需要存储下参考信息
        /// </summary>
        public string RelatedBuzNo { get; set; }

        #region 从前端传来代入获取
        /// <summary>
        /// 接单时间 -- 未生成订单的时间
        /// </summary>
        public string ExcRecvTimeDesc { get; set; }

        /// <summary>
        /// 餐桌
        /// </summary>
        public string TableNo { get; set; }

        #endregion
    }
}
