/*
 * Drives staff features end to end through the facades of the kernel that TestDb.Program()
 * returns: an admin adding a user with rights and that user's attendance moves, user groups kept,
 * renamed and named with a space, the daily report over one paid order, and the tracking rows that
 * carry changed data out. Each test asks its own kernel for the facades and services it needs and
 * checks results through the same facades rather than through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.DataModel.DataSync;
using Ralvario.Quokka.DataSync.Service;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Sync;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Infrastructure.Common.DDD;
using Xunit;

namespace Ralvario.Tests.Employees
{
    public class EmployeesTests
    {
        [Fact]
        public void StaffAddedByTheAdminClockInTakeBreaksAndClockOut()
        {
            var kernel = TestDb.Program();
            var admin = kernel.Get<UserAccessSetupFacade>();
            // Only DailyReportMenu is given, so every other right has to come back as not
            // authorised.
            Assert.True(admin.AddUserAccess(new UserAccessReq
            {
                StaffName = "AMY", FirstName = "Amy", SecureCode = "1234", Birthday = DateTime.Today,
                Rights = new[] { new AccessRightReq { FieldName = "DailyReportMenu", Authorized = true } }
            }).Result);
            var rights = admin.GetUserAccess("AMY").Rights;
            Assert.True(rights.Single(x => x.FieldName == "DailyReportMenu").Authorized);
            Assert.False(rights.Single(x => x.FieldName == "UserManager").Authorized);

            var attendance = kernel.Get<AttendanceFacade>();
            // Local helper: the password defaults to the secure code 1234 set above, so only the
            // wrong-code case passes another.
            bool Clock(AttendanceDetailTypeEnum type, string password = "1234") =>
                attendance.ClockIn(new UserAttendanceReq { StaffName = "AMY", Password = password, AttendanceDetailType = type });
            // Before any clock-in, a wrong code, a clock-out and a break start are all refused
            // with MessageException.
            Assert.Throws<MessageException>(() => Clock(AttendanceDetailTypeEnum.ClockIn, "9999"));
            Assert.Throws<MessageException>(() => Clock(AttendanceDetailTypeEnum.ClockOut));
            Assert.Throws<MessageException>(() => Clock(AttendanceDetailTypeEnum.StartMealBreak));

            // The accepted order here is ClockIn, StartMealBreak, EndMealBreak, ClockOut, and the
            // status reports the last move accepted.
            Assert.True(Clock(AttendanceDetailTypeEnum.ClockIn));
            Assert.Equal(AttendanceDetailTypeEnum.ClockIn, attendance.GetUserAttendanceStatus("AMY").AttendanceDetailType);
            // A second clock-in while already clocked in is refused.
            Assert.Throws<MessageException>(() => Clock(AttendanceDetailTypeEnum.ClockIn));
            Assert.True(Clock(AttendanceDetailTypeEnum.StartMealBreak));
            Assert.Equal(AttendanceDetailTypeEnum.StartMealBreak, attendance.GetUserAttendanceStatus("AMY").AttendanceDetailType);
            // On a meal break, ending a rest break is refused; only the matching end is taken.
            Assert.Throws<MessageException>(() => Clock(AttendanceDetailTypeEnum.EndRestBreak));
            Assert.True(Clock(AttendanceDetailTypeEnum.EndMealBreak));
            Assert.True(Clock(AttendanceDetailTypeEnum.ClockOut));
            Assert.Equal(AttendanceDetailTypeEnum.ClockOut, attendance.GetUserAttendanceStatus("AMY").AttendanceDetailType);
            // After clocking out, clocking out again is refused.
            Assert.Throws<MessageException>(() => Clock(AttendanceDetailTypeEnum.ClockOut));
        }

        [Fact]
        public void AUserGroupKeepsItsRightsAndARenameReplacesIt()
        {
            var groups = TestDb.Program().Get<UserGroupSetupFacade>();
            groups.AddUserGroup(new UserGroupReq { GroupName = "Waiters", Rights = new[] { new AccessRightReq { FieldName = "TableOrderMenu", Authorized = true } } });
            Assert.True(groups.GetUserGroup("Waiters").Rights.Single(x => x.FieldName == "TableOrderMenu").Authorized);
            Assert.False(groups.GetUserGroup("Waiters").Rights.Single(x => x.FieldName == "UserManager").Authorized);

            // The update is keyed by the old name, and the new rights replace the old ones rather
            // than merge, so TableOrderMenu, not listed in the update, reads as not authorised.
            groups.UpdateUserGroup("Waiters", new UserGroupReq { GroupName = "Floor", Rights = new[] { new AccessRightReq { FieldName = "UserManager", Authorized = true } } });
            var names = groups.ListGroupNames().Select(x => x.GroupName).ToList();
            Assert.Contains("Floor", names);
            Assert.DoesNotContain("Waiters", names);
            var floor = groups.GetUserGroup("Floor").Rights;
            Assert.True(floor.Single(x => x.FieldName == "UserManager").Authorized);
            Assert.False(floor.Single(x => x.FieldName == "TableOrderMenu").Authorized);
        }

        [Fact]
        public void AGroupNamedWithASpaceKeepsItsRightsUnderThatName()
        {
            var groups = TestDb.Program().Get<UserGroupSetupFacade>();
            // The name with a space must come back whole in the list and still find the group's
            // rights.
            groups.AddUserGroup(new UserGroupReq { GroupName = "Head Chef", Rights = new[] { new AccessRightReq { FieldName = "UserManager", Authorized = true } } });
            Assert.Contains("Head Chef", groups.ListGroupNames().Select(x => x.GroupName));
            Assert.True(groups.GetUserGroup("Head Chef").Rights.Single(x => x.FieldName == "UserManager").Authorized);
        }

        [Fact]
        public void TheDailyReportCountsAPaidOrderOfTheTerminal()
        {
            var kernel = TestDb.Program();
            // The window starts a minute back and ends a minute on, so the order placed now falls
            // inside it.
            var start = DateTime.Now.AddMinutes(-1);
            // Two of R1 at 7.50 make the 15.00 amount; with PayAfterDinner the order stays unpaid
            // until CheckOut.
            var orderNo = kernel.Get<BalanceFacade>().Balance(new BalanceReq
            {
                TableNo = "6", Persons = 2, OpName = "Ann", MachineID = "RPT-POS", SourceKind = SourceKindEnum.POS, OpFrom = SourceKindEnum.POS,
                OrderType = OrderTypeEnum.TableServiceDineIn, PayAfterDinner = true, Amount = 15m,
                Items = new List<BalanceItem> { new BalanceItem { ItemCode = "R1", Qty = 2, Price = 7.5m } }
            }).OrderNo;
            // CheckOut takes the order's current OrderVersion, read just before; 20.00 cash is
            // tendered with 5.00 change.
            kernel.Get<CheckOutFacade>().CheckOut(new PayCommand
            {
                OrderNo = orderNo, TableNo = "6", OpName = "Ann", MachineID = "RPT-POS", OpFrom = SourceKindEnum.POS,
                OrderVersion = kernel.Get<OrderQueryFacade>().GetOrder(orderNo).OrderVersion, ChangeAmount = 5m,
                PaymentItems = new List<PayAcctItem> { new PayAcctItem { PayBy = "CASH", PaidAmount = 20m } }
            });

            var report = kernel.Get<ReportFacade>().GetDailyReport(new DaiyReportReq { StartTime = start, EndTime = DateTime.Now.AddMinutes(1), MachineIDs = "RPT-POS" });
            // Worked through: 20.00 paid less 5.00 change gives 15.00 received, which matches net
            // sales and leaves nothing outstanding.
            Assert.Equal(1, report.TotalBill);
            Assert.Equal(2, report.Persons);
            Assert.Equal(15m, report.NetSales);
            Assert.Equal(15m, report.TotalReceive);
            Assert.Equal(0m, report.OutstandingOrder);
            // The change given back nets off the cash taken.
            var cash = Assert.Single(report.RecvAcctList);
            Assert.Equal(("CASH", 15m), (cash.PayBy, cash.Amount));
            // Another terminal's takings are left out.
            Assert.Equal(0, kernel.Get<ReportFacade>().GetDailyReport(new DaiyReportReq { StartTime = start, EndTime = DateTime.Now.AddMinutes(1), MachineIDs = "NONE" }).TotalBill);
        }

        [Fact]
        public void TrackedRowsAreSentWithTheirDataUntilConfirmedAndThenCleaned()
        {
            var kernel = TestDb.Program();
            var tracking = kernel.Get<TrackingSyncFacade>();
            // Table 6 is read as the database already holds it; no table is added here.
            var table = kernel.Get<ITableSetService>().GetById("6");
            Assert.True(kernel.Get<ITrackingDataSyncService>().InitTackingSource("tableset", "TableNo", null, new List<AbstractBaseEntity> { table }));

            var sent = Assert.Single(tracking.ListTrackingSourceToDo(), x => x.TableName == "tableset" && x.DataId == "6");
            Assert.Equal(DataOperateType.Insert, sent.OperateType);
            Assert.Contains("\"TableNo\":\"6\"", sent.RowsData);

            tracking.NotifySynSuccess(new[] { new TrackingSyncIdDTO { BuzId = sent.BuzId.ToString() } });
            Assert.DoesNotContain(tracking.ListTrackingSourceToDo(), x => x.BuzId == sent.BuzId);
            // Confirmed rows older than the cut-off are removed.
            Assert.True(tracking.CleanTrackingData(100, DateTime.UtcNow.AddMinutes(1)));
            // A second clean at the same cut-off returns false, the confirmed row having gone in
            // the first.
            Assert.False(tracking.CleanTrackingData(100, DateTime.UtcNow.AddMinutes(1)));
        }
    }
}
