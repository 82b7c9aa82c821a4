using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Order.Service.Domain.Service
{
    /// <summary>
    /// Business-day times from the branch opening (beginTime) and closing (endTime) hours; only
    /// their time of day counts. A closing time not after the opening time ends on the next day.
    /// </summary>
    public class BusinessTimeRule
    {
        /// <summary>
        /// Opening time of the business day on the given date.
        /// </summary>
        public static DateTime GetOrderBeginTime(DateTime date, DateTime beginTime, DateTime endTime)
        {
            return date.Date + beginTime.TimeOfDay;
        }

        /// <summary>
        /// Opening time of the latest business day that has begun: before today's opening the
        /// orders still belong to yesterday's business day.
        /// </summary>
        public static DateTime GetTodayOrderBeiginTime(DateTime beginTime, DateTime endTime)
        {
            var now = DateUtils.LocalTime;
            var todayBegin = GetOrderBeginTime(now, beginTime, endTime);
            return now < todayBegin ? todayBegin.AddDays(-1) : todayBegin;
        }

        /// <summary>
        /// Opening time of the business day now in progress: yesterday's while a day that ends
        /// after midnight is still open, otherwise today's (in the future before opening).
        /// </summary>
        public static DateTime GetTodayBusinessStartTime(DateTime beginTime, DateTime endTime)
        {
            var now = DateUtils.LocalTime;
            var todayBegin = GetOrderBeginTime(now, beginTime, endTime);
            bool endsNextDay = endTime.TimeOfDay <= beginTime.TimeOfDay;
            if (endsNextDay && now.TimeOfDay < endTime.TimeOfDay)
            {
                return todayBegin.AddDays(-1);
            }
            return todayBegin;
        }
    }
}
