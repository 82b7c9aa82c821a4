using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    /// <summary>
    /// Meal slot for one weekday, with start and end as HH:mm.
    /// </summary>
    public class TableAllMealTimeSettingDTO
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
        public bool stopFlag { get; set; }
        public bool canReservation { get; set; }
        /// <summary>
        /// 根据给定日期 和 餐次的 开始时间
        /// </summary>
        /// <param name="mealDate"></param>
        /// <returns></returns>
        public DateTime GetStartTime(string mealDate)
        {
            // Builds "yyyy-MM-dd HH:mm:00", e.g. "2024-05-01" and "11:30" give 11:30:00 that day.
            // An unparseable date or time falls back to the current local time, not an error.
            return DateTime.TryParse(mealDate + " " + start + ":00", out DateTime starTime) ? starTime : DateUtils.LocalTime;
        }

        /// <summary>
        /// 根据给定日期 和 餐次的 结束时间
        /// </summary>
        /// <param name="mealDate"></param>
        /// <returns></returns>
        public DateTime GetEndTime(string mealDate)
        {
            // Same fallback as GetStartTime; an end earlier than start is not moved to the next
            // day.
            return DateTime.TryParse(mealDate + " " + end + ":00", out DateTime endTime) ? endTime : DateUtils.LocalTime;
        }
    }
}
