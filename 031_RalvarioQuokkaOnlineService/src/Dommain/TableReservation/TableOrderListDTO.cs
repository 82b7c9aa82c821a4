using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    /// <summary>
    /// List row for reservations; times are computed from their strings as in the detail DTO.
    /// </summary>
    public class TableOrderListDTO
    {
        public string reservationId { get; set; }
        public string orderNo { get; set; }
        public string ddaBusinessId { get; set; }
        public string customerName { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string customerId { get; set; }
        public int numberOfPeople { get; set; }
        /// <summary>
        /// 0-无、1-3:午 2-3:早午晚 3-3:晚 4-2:午 5-2:晚
        /// </summary>
        public int? kind { get; set; }
        /// <summary>
        /// 订单下单时间（预订时间）,餐食日期+餐食时间
        /// </summary>
        public long bookingTime
        {
            get
            {
                // Computed from bookingTimeStr; the setter ignores assignments. Bad text throws.
                return DateUtils.ConvertDateTimeToLong(Convert.ToDateTime(bookingTimeStr));
            }
            set { }
        }

        /// <summary>
        /// 订单下单时间（预订时间）,餐食日期+餐食时间
        /// </summary>
        public string bookingTimeStr { get; set; }
        public string memberCode { get; set; }

        /// <summary>
        /// 过期时间，预订时间+23:50
        /// </summary>
        public long expireTime
        {
            get
            {
                // Computed from expireTimeStr in the same way.
                return DateUtils.ConvertDateTimeToLong(Convert.ToDateTime(expireTimeStr));
            }
            set { }
        }

        /// <summary>
        /// 过期时间，预订时间+23:50
        /// </summary>
        public string expireTimeStr { get; set; }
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
        public long? orderTime { get; set; }

        /// <summary>
        /// dda更新时间
        /// </summary>
        public long? latestDdaUpdateTime { get; set; }
        /// <summary>
        /// 取消预约申请状态；0：正常，1:部分取消待审批，2：全部取消待审批，3：部分取消审批通过，4：全部取消审批通过
        /// </summary>
        public int cancelApplyStatus { get; set; }

        /// <summary>
        /// 餐厅营业数据最后修改时间
        /// </summary>
        public long latestOrderUpdateTime { get; set; }
    }
}
