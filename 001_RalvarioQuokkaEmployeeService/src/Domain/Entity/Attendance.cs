using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Enums;

namespace Ralvario.Quokka.Employee.Service.Domain.Entity
{
    /// <summary>
    /// One clock-in/out or break period per row, open until LogoutTime is set.
    /// </summary>
    [TableName("Attendance")]
    public class Attendance : AbstractBuzIdEntity
    {
        public int IDNo { get; set; }
        public string StaffName { get; set; }
        public DateTime LoginTime { get; set; }
        public DateTime? LogoutTime { get; set; } 
        public string StaffCode { get; set; }
        public AttendanceTypeEnum Type{ get; set; }
        /// <summary>
        /// Links this period to a timesheet by its business id.
        /// </summary>
        public long TimeSheetBuzId { get; set; }

        /// <summary>
        /// Derives the last event of this period: an open period reports its start event, a closed
        /// one reports its end event.
        /// </summary>
        public AttendanceDetailTypeEnum GetAttendanceDetailType()
        {
            // Only LogoutTime decides open versus closed.
            if (Type == AttendanceTypeEnum.ClockInAndOut && !LogoutTime.HasValue)
                return AttendanceDetailTypeEnum.ClockIn;
            if (AttendanceTypeEnum.MealBreak == Type && !LogoutTime.HasValue)
                return AttendanceDetailTypeEnum.StartMealBreak;
            if (AttendanceTypeEnum.RestBreak == Type && !LogoutTime.HasValue)
                return AttendanceDetailTypeEnum.StartRestBreak;
            if (AttendanceTypeEnum.MealBreak == Type && LogoutTime.HasValue)
                return AttendanceDetailTypeEnum.EndMealBreak;
            if (AttendanceTypeEnum.RestBreak == Type && LogoutTime.HasValue)
                return AttendanceDetailTypeEnum.EndRestBreak;
            // Closed clock-in/out periods land here.
            return AttendanceDetailTypeEnum.ClockOut;
        }
    }
}
