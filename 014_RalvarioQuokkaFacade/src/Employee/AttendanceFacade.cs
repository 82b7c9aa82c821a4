/*
 * Exposes staff clock-in and the current attendance state to callers. Storage is delegated to the
 * attendance service, and a staff name is first resolved to its staff code through the access-menu
 * service before attendance is looked up.
 */
using System;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos;

namespace Ralvario.Quokka.Facade.Employee
{
    public class AttendanceFacade
    {
        [Ninject.Inject]
        public IAttendanceService AttendanceService { get; set; }

        [Ninject.Inject]
        public IAccessMenuService AccessMenuService { get; set; }

        public bool ClockIn(UserAttendanceReq attendanceReq) {
            // Overwrites any time sent by the caller with the server's local clock, so the
            // recorded clock time is always set here.
            attendanceReq.ClockTime = System.DateTime.Now;
            return AttendanceService.ClockIn(attendanceReq.StaffName, attendanceReq.Password, attendanceReq.AttendanceDetailType, attendanceReq.ClockTime);
        }
        public UserAttendanceStateDTO GetUserAttendanceStatus(string staffName)
        {
            var accessMenu = AccessMenuService.GetById(staffName);
            var attendance = AttendanceService.GetUserNowAttendance(accessMenu.StaffCode);
            var userAttendanceState = new UserAttendanceStateDTO();
            userAttendanceState.StaffName = staffName;
            userAttendanceState.StaffCode = accessMenu.StaffCode;
            // With no current attendance record the user is reported as ClockOut; otherwise the
            // type comes from the record itself.
            if (attendance==null)
            {
                userAttendanceState.AttendanceDetailType = AttendanceDetailTypeEnum.ClockOut;
            }
            else
            {
                userAttendanceState.AttendanceDetailType = attendance.GetAttendanceDetailType();
            }
           
            return userAttendanceState;

        }

    }
}
