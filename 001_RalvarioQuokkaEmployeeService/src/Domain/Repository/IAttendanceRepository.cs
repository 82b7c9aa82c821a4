/*
 * Attendance repository adding per-staff queries for records not yet ended and for the highest
 * IDNo, plus a query for all active attendances.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using System.Collections.Generic;

namespace Ralvario.Quokka.Employee.Service.Domain.Repository
{
    public interface IAttendanceRepository : IBaseRepository<Attendance>
    {
        List<Attendance> GetUserAllNotEndAttendances(string staffCode);

        int GetUserMaxIDNo(string staffCode);

        List<Attendance> GetAllActiveAttendances();
    }
}
