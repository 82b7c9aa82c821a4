/*
 * Queries attendance rows by staff code and BuzId, treating a row whose LogoutTime is null as
 * still open. Each query joins the base class column list, table name and GetMerSqlCon fragment
 * into its SQL, and binds StaffCode as a parameter where one is used.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Repository;

namespace Ralvario.Quokka.Employee.Repository.core
{
    public class AttendanceRepository : BaseRepository<Attendance>, IAttendanceRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                nameof(Attendance.BuzId),
                nameof(Attendance.IDNo),
                nameof(Attendance.StaffName),
                nameof(Attendance.LoginTime),
                nameof(Attendance.LogoutTime),
                nameof(Attendance.StaffCode),
                nameof(Attendance.Type),
                nameof(Attendance.TimeSheetBuzId)
            };
        }

        /// <summary>
        /// Returns every row for the staff code that has no LogoutTime yet, whatever its Type; an
        /// empty list means no open row.
        /// </summary>
        public List<Attendance> GetUserAllNotEndAttendances(string staffCode)
        {
            using (IDbConnection DbConnection = this.GetDbConnection())
            {
                return DbConnection.Query<Attendance>(string.Format("select {0} from {1} where StaffCode=@StaffCode {2} and LogoutTime is null", this.GetColumns(), GetTableName(), GetMerSqlCon()), new { StaffCode = staffCode }).ToList();
            }
        }

        /// <summary>
        /// Returns count(1) of all rows for the staff code, so a staff member with 4 rows gets 4. A
        /// count query always yields one row, which gives 0 for a staff code with no rows.
        /// </summary>
        public int GetUserMaxIDNo(string staffCode)
        {
            using (IDbConnection DbConnection = this.GetDbConnection())
            {
                return DbConnection.Query<int>(string.Format("select count(1) from {0} where StaffCode=@StaffCode {1}", GetTableName(), GetMerSqlCon()), new { StaffCode = staffCode }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns open rows of Type 0 whose BuzId has no open row of another Type. If BuzId 7 has
        /// an open Type 0 row and an open Type 1 row, it is left out; if only its Type 0 row is
        /// open, that row is returned.
        /// </summary>
        public List<Attendance> GetAllActiveAttendances()
        {
            using (IDbConnection DbConnection = this.GetDbConnection())
            {
                return DbConnection.Query<Attendance>(string.Format("select {0} from {1} where Type = 0 and LogoutTime is null {2} and BuzId not in(SELECT BuzId FROM {1} where Type != 0 and LogoutTime is null)", this.GetColumns(), GetTableName(), GetMerSqlCon())).ToList();
            }
        }
    }
}
