/*
 * Attendance service contract: a clock event is checked against a staff name and password and
 * recorded at a given time, and current attendance and active staff names can be queried.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using System.Collections.Generic;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Common;

namespace Ralvario.Quokka.Employee.Service.Application
{
    public interface IAttendanceService : IBaseService<Attendance>
    {
        bool ClockIn(string staffName, string password, AttendanceDetailTypeEnum attendanceDetailType, System.DateTime clockTime);
        Attendance GetUserNowAttendance(string staffCode);
        List<string> GetAllActiveStaffName();
    }
}
