using Ralvario.Quokka.Order.Service.Domain.Enums;
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Product.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.OnlineOrder
{
    /// <summary>
    /// Online or delivery order as shown on the POS: charge breakdown, customer and receiver
    /// details, and item lines. Amount fields hold the values as given. Only OrderMethod and
    /// OnlineOtherPaidAmount are computed here. RefundSuccess starts as false, not null.
    /// </summary>
    public class OnlineOrderDetailDTO
    {

        /// <summary>
        /// CloudOrderId and OnlineOrderId are separate identifiers; carry both when copying an
        /// order.
        /// </summary>
        public string CloudOrderId { get; set; }

        public string OnlineOrderId { get; set; }
        /// <summary>
        /// 帐单号码
        /// </summary>
        public string InvoiceNo { get; set; }

        /// <summary>
        /// A non-empty TableNo together with DeliveryMethod 0 is what makes OrderMethod report
        /// dine-in.
        /// </summary>
        public string TableNo { get; set; }

        public decimal TotalAmount { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal RefundAmount { get; set; }


        public decimal DeliveryFee { get; set; }
        /// <summary>
        /// 开单税金
        /// </summary>
        public decimal Gst { get; set; }

        /// <summary>
        /// 含税费
        /// </summary>
        public bool PriceIncludesGST { get; set; }
        /// <summary>
        /// GST 税率
        /// </summary>
        public decimal CurrentGSTRate { get; set; }
        /// <summary>
        /// 服务费
        /// </summary>
        public decimal ServiceCharge { get; set; }
        /// <summary>
        /// 优惠券类型 1为满减券 2为折扣券 -1为未使用优惠券
        /// </summary>
        public int CouponType { get; set; }

        /// <summary>
        /// 服务费率
        /// </summary>
        public decimal ServiceChargeRate { get; set; }
        /// <summary>
        /// 其他费用
        /// </summary>
        public decimal OtherCharge { get; set; }
        /// <summary>
        /// 其他费率
        /// </summary>
        public decimal OtherChargeRate { get; set; }


        public decimal PackageCharge { get; set; }

        /// <summary>
        /// 应付金额
        /// </summary>

        public decimal PayAmount { get; set; }


        /// <summary>
        /// 附加费用
        /// </summary>
        public decimal Surcharge { get; set; }

        /// <summary>
        /// 特殊费用
        /// </summary>
        public decimal SpecialCharge { get; set; }
        /// <summary>
        /// 小费
        /// </summary>
        public decimal Tips { get; set; }
        /// <summary>
        /// 余额抵扣
        /// </summary>
        public decimal BalanceDeduction { get; set; }

        /// <summary>
        /// 整单优惠抹零
        /// </summary>
        public decimal DollarDiscount { get; set; }

        /// <summary>
        /// 优惠券抵扣
        /// </summary>
        public decimal VoucherDiscount { get; set; }

        /// <summary>
        /// 整单优惠类型
        /// 0折扣 1减额
        /// </summary>
        public int? DiscountKind { get; set; }

        /// <summary>
        /// 会员折扣-减额模式优惠的金额
        /// </summary>
        public decimal MemberDiscountAmount { get; set; }

        /// <summary>
        /// 消费抵扣的积分
        /// </summary>
        public decimal TotalRedeemPoints { get; set; }

        /// <summary>
        /// 消费抵扣的积分对应的金额
        /// </summary>
        public decimal RedeemPointsEqAmount { get; set; }

        /// <summary>
        /// 优惠券ID
        /// </summary>
        public string VoucherID { get; set; }
        /// <summary>
        /// 配送方式
        /// </summary>
        public int DeliveryMethod { get; set; }

        /// <summary>
        /// 配送方式描述
        /// </summary>
        public string DeliveryMethodDesc { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        public int PaymentMethod { get; set; }
        /// <summary>
        /// 付款方式描述
        /// </summary>
        public string PaymentMethodDesc { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 状态描述
        /// </summary>
        public string StatusDesc { get; set; }
        /// <summary>
        ///客人名
        /// </summary>
        public string Customer { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        ///接收人
        /// </summary>
        public string ReceiverName { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        ///接收人电话
        /// </summary>
        public string ReceiverPhone { get; set; }

        /// <summary>
        /// 宅配地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 接收者邮编
        /// </summary>
        public string ReceiverPostCode { get; set; }
        /// <summary>
        /// 接收者城市
        /// </summary>
        public string ReceiverCity { get; set; }
        /// <summary>
        /// 接收者省份
        /// </summary>
        public string ReceiverProvince { get; set; }
        /// <summary>
        /// 接收者详细地址
        /// </summary>
        public string ReceiverDetailAddress { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreatedAt { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        public long? PaymentTime { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public long CustomerId { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string MemberId { get; set; }
        /// <summary>
        /// 单据类型
        /// </summary>
        public int OrderType { get; set; }
        /// <summary>
        /// 单据描述
        /// </summary>
        public string OrderTypeDesc { get; set; }

        /// <summary>
        /// 用餐类型
        /// </summary>
        public int MealType { get; set; }

        /// <summary>
        /// 成人数量
        /// </summary>
        public int persons { get; set; }

        /// <summary>
        /// 儿童数量
        /// </summary>
        public int kids { get; set; }

        /// <summary>
        /// 礼品卡抵扣
        /// </summary>
        public decimal GiftCardUseAmount { get; set; }

        /// <summary>
        /// 礼品卡卡号
        /// </summary>
        public string CardCode { get; set; }

        /// <summary>
        /// Derived only from TableNo and DeliveryMethod. DeliveryMethod 0 with a table gives Dine,
        /// 1 gives Takeout and 2 gives Delivery. Any other value, including 0 without a table,
        /// gives Unknow.
        /// </summary>
        public OrderTypeEnum OrderMethod
        {
            get
            {
                var result = OrderTypeEnum.None;
                // The table check comes first, so DeliveryMethod 0 without a table falls through
                // to Unknow.
                if (!String.IsNullOrEmpty(TableNo) && DeliveryMethod == 0)
                    result = OrderTypeEnum.TableServiceDineIn;
                else if (DeliveryMethod == 1)
                    result = OrderTypeEnum.PhoneOrderTakeaway;
                else if (DeliveryMethod == 2)
                    result = OrderTypeEnum.PhoneOrderDelivery;

                return result;
            }
            // The empty setter lets a serialized value be read back without overriding the
            // derivation.
            set { }
        }

        /// <summary>
        /// 是否已支付
        /// </summary>
        public bool PaidFlag { get; set; }
        /// <summary>
        /// 预计配送时间
        /// [[0]] 立刻
        /// </summary>
        public string ExceptDeliveryTime { get; set; }
        /// <summary>
        /// 是否收到第三方平台DDA Receiving
        /// </summary>
        public bool DdaReceivingStatus { get; set; }
        /// <summary>
        /// 收货地址，地址加详细地址
        /// </summary>
        public string ReceiverAddress { get; set; }

        /// <summary>
        /// 上门取餐时间
        /// </summary>
        public string PickUpTime { get; set; }
        /// <summary>
        /// 第三方物流名称
        /// </summary>
        public string DeliveryName { get; set; }
        /// <summary>
        /// 第三方订单ID
        /// </summary>
        public string ChannelOrderId { get; set; }
        /// <summary>
        /// 第三方订单展示ID
        /// </summary>
        public string ChannelOrderDisplayId { get; set; }
        /// <summary>
        /// 订单来源
        /// </summary>
        public string Channel { get; set; }
        /// <summary>
        /// 取消或者退款等关联原本的SaleNo
        /// </summary>
        public string RelatedBuzNo { get; set; }
        /// <summary>
        /// 到店自取时间，精确到分钟
        /// </summary>
        public long? ExcRecvTime { get; set; }
        /// <summary>
        /// 2023-16-47 16:47 格式化年月日时间精读分钟用于Modify自提时间显示用户选择的时间
        /// </summary>
        public string ExcRecvTimeDesc { get; set; }

        /// <summary>
        /// 商品列表
        /// </summary>
        public List<OnlineOrderItemDTO> ProductList { get; set; }

        /// <summary>
        /// 非余额支付金额（用于退款方式检测）
        /// </summary>
        public decimal OnlineOtherPaidAmount
        {
            // Amount paid by means other than the stored balance, e.g. PayAmount 50 minus
            // BalanceDeduction 20 gives 30. There is no floor, so a deduction larger than
            // PayAmount gives a negative value.
            get => (PayAmount - BalanceDeduction);
            set { }
        }

        /// <summary>
        /// 用于线上退款失败后，重设退款状态(先假设为false)
        /// </summary>
        public bool? RefundSuccess { get; set; } = false;
    }
}
