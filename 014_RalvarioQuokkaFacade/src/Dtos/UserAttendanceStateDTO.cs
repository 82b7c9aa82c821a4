/*
 * Reports a staff member's attendance state: their name, their key and the attendance detail type.
 */
using Ralvario.Quokka.Employee.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Dtos;

public class UserAttendanceStateDTO
{
    /// <summary>
    /// 员工code
    /// </summary>
    public string StaffName { get; set; }
    /// <summary>
    /// 员工主键
    /// </summary>
    public string StaffCode { get; set; }
    public AttendanceDetailTypeEnum AttendanceDetailType;
}
