/*
 * Entity for the chargescope table holding a charge rate, a daily time window and flags for the
 * order types it applies to. The meaning of Frequency depends on Model. In Week mode it is a
 * semicolon-separated list of day numbers, read by FreDayOfWeekList. In SpecialDate mode it is a
 * "start;end" pair of dates, read by SpecialStartDate and SpecialEndDate. GetScopeStartDateTime
 * and GetScopeEndDateTime place the hour and minute of StartTime and EndTime on a given date, so
 * only the time-of-day parts of those two properties matter there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    /// <summary>
    /// 收费范围
    /// </summary>
    [TableName("chargescope")]
    public class ChargeScope : AbstractDDAPIdEntity
    {
        /// <summary>
        /// 收费比例
        /// </summary>
        public decimal ChargeRate { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public ChargeScopeModelEnum Model { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string Frequency { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 适用堂食
        /// </summary>
        public bool ApplyOnDineIn { get; set; }

        /// <summary>
        /// 适用外带
        /// </summary>
        public bool ApplyOnTakeaway { get; set; }

        /// <summary>
        /// 适用快餐
        /// </summary>
        public bool ApplyOnQuickSale { get; set; }

        /// <summary>
        /// 适用外卖
        /// </summary>
        public bool ApplyOnDelivery { get; set; }

        /// <summary>
        /// 适用自提
        /// </summary>
        public bool ApplyOnPickup { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [OrderByField]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// 指定周几
        /// </summary>
        public List<DayOfWeekEnum> FreDayOfWeekList
        {
            get
            {
                // A new list is built on every read, so changing the returned list never changes
                // the entity.
                List<DayOfWeekEnum> list = new List<DayOfWeekEnum>();
                // Any other Model, or a null or empty Frequency, gives an empty list.
                if (Model == ChargeScopeModelEnum.Week && !string.IsNullOrEmpty(Frequency))
                {
                    // For example, "1;3;5" splits into "1", "3" and "5"; pieces that fail
                    // int.TryParse, such as the empty piece after a trailing ";", are skipped.
                    string[] arr = Frequency.Split(';');
                    foreach (var numStr in arr)
                    {
                        var num = 0;
                        if (int.TryParse(numStr, out num))
                        {
                            try
                            {
                                // The cast does not check that num is a defined DayOfWeekEnum
                                // member, so every parsed integer is added.
                                var day = (DayOfWeekEnum)num;
                                list.Add(day);
                            }
                            catch { }
                        }

                    }

                }
                return list;
            }
        }

        /// <summary>
        /// 特定开始时间
        /// </summary>
        public DateTime SpecialStartDate
        {
            get
            {
                // Frequency is read as "start;end" here; piece 0 holds the start date.
                if (Model == ChargeScopeModelEnum.SpecialDate && !string.IsNullOrEmpty(Frequency))
                {
                    string[] arr = Frequency.Split(';');
                    if (arr.Count() > 0)
                    {
                        string startDateStr = arr[0];
                        DateTime scopeDate;
                        // An empty or unparseable first piece falls through to the MinValue
                        // result.
                        if (!string.IsNullOrEmpty(startDateStr) && DateTime.TryParse(startDateStr, out scopeDate))
                        {
                            return scopeDate;
                        }
                    }
                }
                // DateTime.MinValue is the result when there is no usable special start date.
                return DateTime.MinValue;
            }
        }


        /// <summary>
        /// 特定结束时间
        /// </summary>
        public DateTime SpecialEndDate
        {
            get
            {
                if (Model == ChargeScopeModelEnum.SpecialDate && !string.IsNullOrEmpty(Frequency))
                {
                    string[] arr = Frequency.Split(';');
                    // At least two pieces are needed, so a Frequency holding only a start date
                    // gives MinValue for the end.
                    if (arr.Count() > 1)
                    {
                        string endDateStr = arr[1];
                        DateTime scopeDate;
                        if (!string.IsNullOrEmpty(endDateStr) && DateTime.TryParse(endDateStr, out scopeDate))
                        {
                            return scopeDate;
                        }
                    }
                }
                // As with the start date, MinValue means no usable end date.
                return DateTime.MinValue;
            }
        }


        /// <summary>
        /// 获取开始时间范围
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public DateTime GetScopeStartDateTime(DateTime date)
        {
            // The time of day in date is discarded and seconds are set to zero; for example, any
            // time on a given day with StartTime 11:30:45 gives that day at 11:30:00.
            return new DateTime(date.Year, date.Month, date.Day, StartTime.Hour, StartTime.Minute, 0);

        }

        /// <summary>
        /// 获取结束时间范围
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public DateTime GetScopeEndDateTime(DateTime date)
        {
            // There is no rollover to the next day, so an EndTime earlier than StartTime yields an
            // end before the start on the same date.
            return new DateTime(date.Year, date.Month, date.Day, EndTime.Hour, EndTime.Minute, 0);
        }
    }
}
