/*
 * Maps each attendance event to the period type it belongs to, the reverse direction of
 * Attendance.GetAttendanceDetailType. The start and end events of one kind map to the same type,
 * so ClockIn and ClockOut both give ClockInAndOut.
 */
using Ralvario.Quokka.Common;


namespace Ralvario.Quokka.Employee.Service.Domain.Enums;


public static class AttendanceTypeConvert
{
    public static AttendanceTypeEnum GetAttendanceType(AttendanceDetailTypeEnum attendanceDetailType)
    {
        switch (attendanceDetailType)
        {
            case AttendanceDetailTypeEnum.ClockIn:
            case AttendanceDetailTypeEnum.ClockOut:
                return AttendanceTypeEnum.ClockInAndOut;
            case AttendanceDetailTypeEnum.StartMealBreak:
            case AttendanceDetailTypeEnum.EndMealBreak:
                return AttendanceTypeEnum.MealBreak;
            case AttendanceDetailTypeEnum.StartRestBreak:
            case AttendanceDetailTypeEnum.EndRestBreak:
                return AttendanceTypeEnum.RestBreak;
            // Only values outside the six handled members arrive here, for example an integer cast
            // to the enum. These values raise a MessageException carrying TypeNotExist instead of
            // returning a type.
            default:
                throw new MessageException(QuokkaMessageType.TypeNotExist);
        }
    }
}
