using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    /// <summary>
    /// Same slot shape as TableAllMealTimeSettingDTO, but stopFlag is private here, so serializers
    /// that use public members skip it.
    /// </summary>
    public class TableMealTimeSettingDTO
    {
        public string id { get; set; }
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public int weekDay { get; set; }
        /// <summary>
        /// HH:mm
        /// </summary>
        public string start { get; set; }
        /// <summary>
        /// HH:mm
        /// </summary>
        public string end { get; set; }
        public bool available { get; set; }
        /// <summary>
        ///  优先级，1自然人流量预约, 2会员预约
        /// </summary>
        public int priorityType { get; set; }
        /// <summary>
        /// 餐次时间类型，2早午晚/3午晚
        /// </summary>
        public int kind { get; set; }
        private bool stopFlag { get; set; }

        /// <summary>
        /// 根据给定日期 和 餐次的 开始时间
        /// </summary>
        /// <param name="mealDate"></param>
        /// <returns></returns>
        public DateTime GetStartTime(string mealDate)
        {
            // Falls back to the current local time when the combined text does not parse.
            return DateTime.TryParse(mealDate + " " + start + ":00", out DateTime starTime) ? starTime : DateUtils.LocalTime;
        }

        /// <summary>
        /// 根据给定日期 和 餐次的 结束时间
        /// </summary>
        /// <param name="mealDate"></param>
        /// <returns></returns>
        public DateTime GetEndTime(string mealDate)
        {
            // Same fallback as GetStartTime.
            return DateTime.TryParse(mealDate + " " + end + ":00", out DateTime endTime) ? endTime : DateUtils.LocalTime;
        }
    }
}
