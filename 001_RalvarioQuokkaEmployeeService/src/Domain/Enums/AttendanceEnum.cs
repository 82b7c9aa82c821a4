/*
 * Clock event kinds passed to ClockIn, and the three stored record kinds: shift, meal break and
 * rest break.
 */
namespace Ralvario.Quokka.Employee.Service.Domain.Enums
{
    public enum AttendanceDetailTypeEnum
    {
        Unknown = 0,
        ClockIn = 1,
        ClockOut = 2,
        StartMealBreak = 3,
        EndMealBreak = 4,
        StartRestBreak = 5,
        EndRestBreak = 6
    }

    public enum AttendanceTypeEnum
    {
        ClockInAndOut = 0,
        MealBreak = 1,
        RestBreak = 2
    }
}
