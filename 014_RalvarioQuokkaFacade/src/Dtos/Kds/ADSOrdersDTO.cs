using System;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos.Kds
{
    /// <summary>
    /// 印尼独立板账单明细表
    /// </summary>
    public class ADSOrdersDTO
    {
        /// <summary>
        /// 帐单号码
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 开单时间
        /// </summary>
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// 客人名
        /// </summary>
        public string CustomerName { get; set; }
        /// <summary>
        /// 桌台号码
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        public int Persons { get; set; }

        /// <summary>
        /// 付款状态
        /// Init = 0,
        /// Pending = 1,
        /// Success = 2,
        /// Failure = 3, //未支付
        /// PaidFail = 4 , //已支付但是不成功的状态
        /// PayPartial = 5, //部分支付
        /// Cancel=6,//取消支付
        /// FocRefund=7,//免单
        /// </summary>
        public int PaymentStatus { get; set; }

        /// <summary>
        /// 付款状态
        /// Init = 0,//新单 
        /// Pending = 1,
        /// Success = 2,
        /// Failure = 3, //未支付
        /// PaidFail = 4 , //已支付但是不成功的状态
        /// PayPartial = 5, //部分支付
        /// Cancel=6,//取消支付
        /// FocRefund=7,//免单
        /// </summary>
        public OrderPaymentStatusEnum ActPaymentStatus { get; set; }

        /// <summary>
        /// 帐单类型
        /// Unknow = 0,//未知
        /// Dine = 1,//堂食
        /// Togo = 2,//打包带走
        /// Delivery = 3,//外送 
        /// QrCodeOrder = 4,//扫码点餐
        /// CloudOrder = 5,//云端在线订单
        /// WaitingOrder = 6,//等位单
        /// APPOrder = 7, //手机出单
        /// Reservation = 8,//预约单
        /// Supermarket = 10,//超市
        /// Walletter = 11,//小卖全球通
        /// Reservation_grasp = 200,//在线预约-抢单
        /// Reservation_reserve = 201,//在线预约-预约
        /// TB = 202,//桌台预约
        /// Channel=300,//第三方渠道
        /// </summary>
        public OrderTypeEnum OrderType { get; set; }

        /// <summary>
        /// 订单来源
        /// Ssm是超市 Venue 是网络订单 Ralvario TO -小店等位模式正常等位点击等位给的是Internal 
        /// Unknown = 0,//未知
        /// Thirdparty = 1,//第三方
        /// Online = 2,//云端线上订单
        /// Venue = 3,//本地线上订单
        /// Internal = 4,//内部
        /// Kds = 5,
        /// SwitchToCashier = 6,//切换到收银员点餐
        /// VenueCustomer = 7,//顾客自助点餐
        /// SSM = 8,//超市
        /// Reservation = 9,//线上订座
        /// Reservation_Regist = 10,//入座登记
        /// Reservation_reserve =11//预订
        /// </summary>
        public SourceKindEnum SourceKind { get; set; }

        /// <summary>
        /// 通知状态
        /// 消息状态: 0-未打印 1-已打印 2-正在打印
        /// </summary>
        public OrderNotifyStatus NotifyStatus { get; set; }

        /// <summary>
        /// 打印时间，只记录上一次通知的时间，上上次的时间不记录
        /// </summary>
        public DateTime? NotifyAt { get; set; }


    }
}
