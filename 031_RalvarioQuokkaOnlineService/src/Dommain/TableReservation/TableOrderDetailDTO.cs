/*
 * Represents one table reservation order with its customer, party, channel, deposit and state
 * data. Booking and expiry times are stored as strings. The long-valued bookingTime and expireTime
 * are computed from those strings on every read, using Convert.ToDateTime and
 * DateUtils.ConvertDateTimeToLong, so the strings must be set before the longs are read. mealDate
 * is derived from expireTimeStr in the same way. GetLatestDDAUpdateTime turns the optional
 * latestDdaUpdateTime back into a DateTime.
 */
using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableOrderDetailDTO
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        /// <summary>
        /// reservationId is a string here, while TableOrderPlaceReq and TableOrderStatusReq hold it
        /// as a long, so values passed between them need conversion.
        /// </summary>
        public string reservationId { get; set; }
        public string ddaBusinessId { get; set; }
        public string orderNo { get; set; }
        public string customerName { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string customerId { get; set; }
        public int numberOfPeople { get; set; }
        public string mealTimeId { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string memberCode { get; set; }
        /// <summary>
        /// 订单下单时间（预订时间）,餐食日期+餐食时间
        /// </summary>
        public long bookingTime
        {
            // Parses bookingTimeStr on each read. A null string becomes DateTime.MinValue through
            // Convert.ToDateTime. Text that is not a date throws FormatException.
            get
            {
                return DateUtils.ConvertDateTimeToLong(Convert.ToDateTime(bookingTimeStr));
            }
            // The setter discards its value, so assigning bookingTime changes nothing; set
            // bookingTimeStr instead.
            set { }
        }
        /// <summary>
        /// 订单下单时间（预订时间）,餐食日期+餐食时间
        /// </summary>
        public string bookingTimeStr { get; set; }
        /// <summary>
        /// 过期时间，预订时间+23:50
        /// </summary>
        public long expireTime 
        {
            get
            {
                // Same parsing rules as bookingTime, applied to expireTimeStr: null gives
                // DateTime.MinValue, and text that is not a date throws.
                return DateUtils.ConvertDateTimeToLong(Convert.ToDateTime(expireTimeStr));
            }
            // Assigning expireTime is ignored; only expireTimeStr carries the value.
            set { }
        }   
        /// <summary>
        /// 过期时间，预订时间+23:50
        /// </summary>
        public string expireTimeStr { get; set; }
        /// <summary>
        /// Non-nullable here, unlike the int? kind of TableOrderListDTO, so an unset value reads as
        /// 0.
        /// </summary>
        public int kind { get; set; }
        public string areaName { get; set; }
        public string areaCode { get; set; }
        /// <summary>
        /// 菜品项
        /// </summary>
        public string items { get; set; }
        /// <summary>
        /// 是否需要押金
        /// </summary>
        public bool needDeposit { get; set; }
        /// <summary>
        /// 押金金额，保留2位小数
        /// </summary>
        public decimal deposit { get; set; }
        /// <summary>
        /// 订单来源，
        /// 1 门店自来客，
        /// 201 门店内小程序，
        /// 202 门店内App，
        /// 
        /// 300 全渠道预约订单
        /// 301 Google，
        /// 302 大众点评，
        /// 303 Facebook，
        /// 304 美团网，
        /// 305 银联，
        /// 306 Instagram，
        /// 307 Email，
        /// 308 高德地图，
        /// 309 百度地图，
        /// 310 Zomato，
        /// 311 Yelp，
        /// 312 QQ地图，
        /// 313 OpenTable，
        /// 314 华为地图，
        /// 401 微信小程序，
        /// 402 微信公众号，
        /// 501 Apple Maps
        /// </summary>
        public int source { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        /// <summary>
        /// 订单状态，10：已预约，20：已下单，30：已入座，31：已取消，40：已爽约，41：已关台
        /// </summary>
        public int state { get; set; }
        /// <summary>
        /// orderTime is nullable here, unlike the plain long in TableOrderPlacelDTO, so an order
        /// that has not been placed can carry no time.
        /// </summary>
        public long? orderTime { get; set; }
        public string tagCode { get; set; }
        public string tagName { get; set; }

        /// <summary>
        /// dda更新时间
        /// </summary>
        public long? latestDdaUpdateTime { get; set; }

        /// <summary>
        /// mealDate has no setter and always reflects expireTimeStr, not bookingTimeStr.
        /// </summary>
        public string mealDate
        {
            get
            {
                // Parsing drops the time part; only the date is formatted back as yyyy-MM-dd. An
                // expireTimeStr that is not a date throws here as well.
                DateTime dateTime = Convert.ToDateTime(expireTimeStr);
                return dateTime.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// 取消预约申请状态；0：正常，1:部分取消待审批，2：全部取消待审批，3：部分取消审批通过，4：全部取消审批通过
        /// </summary>
        public int cancelApplyStatus { get; set; }

        /// <summary>
        /// 押金支付状态；0：待支付，1：已支付，2：支付异常，3：已关台，4：支付过期，5：乐观锁并发支付，6：退款中，7：已退款
        /// </summary>
        public int depositPayState { get; set; }

        /// <summary>
        /// 预约取消，要退的钱
        /// </summary>
        public decimal refund { get; set; }

        /// <summary>
        /// 转化最新的DDA的更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetLatestDDAUpdateTime()
        {
            // With no stored timestamp, the current local time from DateUtils.LocalTime is
            // returned, so a missing update time reads as now instead of failing.
            return !latestDdaUpdateTime.HasValue ? DateUtils.LocalTime : DateUtils.ConvertLongToDateTime(latestDdaUpdateTime.Value);
        }
    }
}
