/*
 * Holds the weekend-price and happy-hour settings of a profile, copied from a Profile record by
 * the static Map method. There is one switch and a start and end day pair for weekend prices, and
 * one switch with seven start and end time pairs for happy hour.
 */
using System;

namespace Ralvario.Quokka.Data.Service.Domain.Entity
{
    public class ProfileSpecialTime
    {
        public bool EnableWeekendPriceFunction { get; set; }
        public int WeekendPriceStartDay { get; set; }
        public int WeekendPriceEndDay { get; set; }

        /// <summary>
        /// The unnumbered pair plus pairs 1 to 6 give seven windows; a new instance leaves every
        /// pair at DateTime.MinValue until Map or a caller fills it.
        /// </summary>
        public bool HappyHour { get; set; }
        public DateTime HappyHourStartTime { get; set; }
        public DateTime HappyHourEndTime { get; set; }
        public DateTime HappyHourStartTime1 { get; set; }
        public DateTime HappyHourEndTime1 { get; set; }
        public DateTime HappyHourStartTime2 { get; set; }
        public DateTime HappyHourEndTime2 { get; set; }
        public DateTime HappyHourStartTime3 { get; set; }
        public DateTime HappyHourEndTime3 { get; set; }
        public DateTime HappyHourStartTime4 { get; set; }
        public DateTime HappyHourEndTime4 { get; set; }
        public DateTime HappyHourStartTime5 { get; set; }
        public DateTime HappyHourEndTime5 { get; set; }
        public DateTime HappyHourStartTime6 { get; set; }
        public DateTime HappyHourEndTime6 { get; set; }


        /// <summary>
        /// Builds a new instance by copying each same-named field of the entity one to one, with no
        /// conversion or range check; a null entity throws NullReferenceException at the first
        /// property read.
        /// </summary>
        public static ProfileSpecialTime Map(Profile entity)
        {
            return new ProfileSpecialTime()
            {
                EnableWeekendPriceFunction = entity.EnableWeekendPriceFunction,
                WeekendPriceStartDay = entity.WeekendPriceStartDay,
                WeekendPriceEndDay = entity.WeekendPriceEndDay,
                HappyHour = entity.HappyHour,
                HappyHourStartTime = entity.HappyHourStartTime,
                HappyHourEndTime = entity.HappyHourEndTime,
                HappyHourStartTime1 = entity.HappyHourStartTime1,
                HappyHourEndTime1 = entity.HappyHourEndTime1,
                HappyHourStartTime2 = entity.HappyHourStartTime2,
                HappyHourEndTime2 = entity.HappyHourEndTime2,
                HappyHourStartTime3 = entity.HappyHourStartTime3,
                HappyHourEndTime3 = entity.HappyHourEndTime3,
                HappyHourStartTime4 = entity.HappyHourStartTime4,
                HappyHourEndTime4 = entity.HappyHourEndTime4,
                HappyHourStartTime5 = entity.HappyHourStartTime5,
                HappyHourEndTime5 = entity.HappyHourEndTime5,
                HappyHourStartTime6 = entity.HappyHourStartTime6,
                HappyHourEndTime6 = entity.HappyHourEndTime6
            };
        }
    }
}
