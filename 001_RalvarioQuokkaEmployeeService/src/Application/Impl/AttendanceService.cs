/*
 * Records staff clock events: ClockIn finds the AccessMenu record by staff name and checks that it
 * is enabled and that its password matches. It then works on the staff member's Attendance records
 * that have not ended. A clock-in creates a shift record, and a break start creates a break record
 * linked to the open shift. A break end stamps the open break's logout time, and a clock-out
 * stamps every open record. The two query methods only read from the repositories.
 */
using Ninject;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Employee.Service.Domain.Repository;

namespace Ralvario.Quokka.Employee.Service.Application.Impl
{
    public class AttendanceService : BaseService<Attendance, IAttendanceRepository>, IAttendanceService
    {
        #region Fields
        [Inject]
        public IAttendanceRepository AttendanceRepository { set; get; }
        [Inject]
        public IAccessMenuRepository AccessMenuRepository { set; get; }
        #endregion

        public bool ClockIn(string staffName, string password, AttendanceDetailTypeEnum attendanceDetailType, System.DateTime clockTime)
        {
            var accessMenu = AccessMenuRepository.GetById(staffName);
            // A missing record, a disabled account and a wrong password all raise the same
            // StaffNameOrPasswordError, so callers cannot tell them apart.
            if (accessMenu == null || !accessMenu.AccountEnabled || accessMenu.SecureCode != password)
            {
                throw new MessageException(QuokkaMessageType.StaffNameOrPasswordError);
            }
            var userAllLoginAttendances = AttendanceRepository.GetUserAllNotEndAttendances(accessMenu.StaffCode);
            // New records take the staff member's highest IDNo plus one, e.g. a maximum of 7 gives
            // 8.
            var maxIDNo = AttendanceRepository.GetUserMaxIDNo(accessMenu.StaffCode);

            var selectedType = AttendanceTypeConvert.GetAttendanceType(attendanceDetailType);

            Attendance selected = null;

            if (attendanceDetailType == AttendanceDetailTypeEnum.ClockIn)
            {
                // Clock-in is refused while any record is still open, so this path never opens a
                // second shift.
                if (userAllLoginAttendances.Count() >= 1)
                {
                    throw new MessageException(QuokkaMessageType.StaffEndLogStatusIsInvalid);
                }
                selected = new Attendance();
                selected.StaffName = accessMenu.StaffName;
                selected.StaffCode = accessMenu.StaffCode;
                selected.Type = selectedType;
                selected.LoginTime = clockTime;
                selected.IDNo = maxIDNo + 1;
                selected.MarkNew();
            }
            else if (attendanceDetailType == AttendanceDetailTypeEnum.ClockOut)
            {
                // Clock-out stamps every open record, the shift and any open break alike, with the
                // same time and updates each by its BuzId. It returns true whatever those updates
                // return.
                if (userAllLoginAttendances.Count() >= 1)
                {
                    foreach (var item in userAllLoginAttendances)
                    {
                        item.LogoutTime = clockTime;
                        item.MarkDirty();
                        AttendanceRepository.UpdateById(item, item.BuzId + "");
                    }
                    return true;
                }
                throw new MessageException(QuokkaMessageType.StaffEndLogStatusIsInvalid);
            }
            else if (attendanceDetailType == AttendanceDetailTypeEnum.StartMealBreak ||
                attendanceDetailType == AttendanceDetailTypeEnum.StartRestBreak)
            {
                // A break may start only when the single open record is the shift itself, so
                // breaks cannot overlap.
                if (userAllLoginAttendances.Count() != 1 || userAllLoginAttendances.First().Type != AttendanceTypeEnum.ClockInAndOut)
                {
                    throw new MessageException(QuokkaMessageType.StaffEndLogStatusIsInvalid);
                }

                selected = new Attendance();
                selected.StaffName = accessMenu.StaffName;
                selected.StaffCode = accessMenu.StaffCode;
                selected.Type = selectedType;
                selected.LoginTime = clockTime;
                selected.IDNo = maxIDNo + 1;
                // TimeSheetBuzId ties the new break to its open shift.
                selected.TimeSheetBuzId = userAllLoginAttendances.First().BuzId;
                selected.MarkNew();
            }
            else if (attendanceDetailType == AttendanceDetailTypeEnum.EndMealBreak ||
                attendanceDetailType == AttendanceDetailTypeEnum.EndRestBreak)
            {
                // Scans the open records in repository order. A record of the break type being
                // ended is taken and the scan stops, a shift record is remembered, and any other
                // type throws. The shift must therefore come before the break in the list, or
                // clockAttendance stays null and the check below throws.
                Attendance clockAttendance = null;
                foreach (var item in userAllLoginAttendances)
                {
                    if (item.Type == selectedType)
                    {
                        selected = item;
                        break;
                    }
                    if (item.Type == AttendanceTypeEnum.ClockInAndOut)
                    {
                        clockAttendance = item;
                    }
                    else
                    {
                        throw new MessageException(QuokkaMessageType.StaffEndLogStatusIsInvalid);
                    }
                }
                if (clockAttendance == null || selected == null ||
                    selected.Type != selectedType)
                {
                    throw new MessageException(QuokkaMessageType.StaffEndLogStatusIsInvalid);
                }
                selected.Type = selectedType;
                selected.LogoutTime = clockTime;
                selected.MarkDirty();
            }

            // A new record is added, and an ended break is written back by its BuzId as a string.
            if (selected.IsNew())
            {
                return AttendanceRepository.Add(selected);
            }

            return AttendanceRepository.UpdateById(selected, selected.BuzId + "");
        }

        /// <summary>
        /// A single open record is returned as is. With several, the first one that is not a shift,
        /// i.e. the open break, is returned. With none, the result is null.
        /// </summary>
        public Attendance GetUserNowAttendance(string staffCode)
        {
            var userAllLoginAttendances = AttendanceRepository.GetUserAllNotEndAttendances(staffCode);
            if (userAllLoginAttendances.Count == 1)
            {
                return userAllLoginAttendances.First();
            }
            else
            {
                foreach (var item in userAllLoginAttendances)
                {
                    if (item.Type != AttendanceTypeEnum.ClockInAndOut)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the staff name of each active attendance as the repository defines it, so a name
        /// appears once for each such record.
        /// </summary>
        public List<string> GetAllActiveStaffName()
        {
            return AttendanceRepository.GetAllActiveAttendances().Select(t => t.StaffName).ToList();
        }
    }
}
