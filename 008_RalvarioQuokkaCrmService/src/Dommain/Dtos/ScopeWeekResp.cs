/*
 * Weekday entry for MemberCouponResp.WeekList, held as a plain int.
 */
using System;

namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ScopeWeekResp
    {
        public int DayOfWeek { get; set; }
    }
}
