/*
 * Merges one order, with the items named in the command, into the order at a target table.
 * Afterwards it updates kitchen screens, bookings, table states and sync queues to match the
 * result. MergeOrder first validates the command and checks the target table's open orders. It
 * then gathers team-table data, builds a fee-charge policy from the cached profile and reads the
 * course-enabled print setting. Inside one unit of work it calls OrderService.MergeOrder, which
 * returns the target and source orders plus two id maps, and every later step works from those.
 * The services are filled by Ninject property injection, so an instance created with new has them
 * all null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ninject;
using System.ComponentModel.DataAnnotations;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Data.Service.Domain;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Dommain;
using System.Transactions;

namespace Ralvario.Quokka.Facade.Order
{
    public class OrderMergeFacade
    {
        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public ITableSetService TableSetService { get; set; }

        [Inject]
        public OrderQueryFacade OrderQueryFacade { get; set; }

        [Inject]
        public IProfileService ProfileService { get; set; }

        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService { get; set; }

        [Inject]
        public IBookingService BookingService { get; set; }

        [Inject]
        public KitchenScreenFacade KitchenScreenFacade { get; set; }

        [Inject]
        public PrintJobListFacade PrintJobListFacade { get; set; }

        [Inject]
        public ISysParameterService SysParameterService { get; set; }

        [Inject]
        public IOnlineOrderService OnlineOrderService { get; set; }
        
        [Inject]
        public ISyncChangeDataTableService SyncChangeDataTableService { get; set; }
        
        [Inject]
        public ISyncBusDataTableService SyncBusDataTableService { get; set; }

        [Inject]
        public IChargeScopeService ChargeScopeService { get; set; }

        [Inject]
        public IPushProcessRepository PushProcessRepository { get; set; }

        [Inject]
        public IKitchenScreenRepository KitchenScreenRepository { get; set; }

        [Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }

        [Inject]
        public IOnlineSettingService OnlineSettingService { get; set; }

        /// <summary>
        /// Validates the command, checks the target, then runs the merge and its follow-up updates
        /// in one unit of work and returns true. Every rejection is raised as a MessageException,
        /// never as a false result.
        /// </summary>
        public BooleanResult MergeOrder(MergeOrderCommand command)
        {
            // The required inputs are checked in order, so the first blank one decides which field
            // name the exception reports. Strings that are null, empty or whitespace-only count as
            // blank, and Items must be a non-null, non-empty list.
            if (string.IsNullOrWhiteSpace(command.OrderNo)) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_NOTNULL, "Order no.");
            }
            if (string.IsNullOrWhiteSpace(command.MachineID)) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_NOTNULL, "Machine id");
            }
            if (string.IsNullOrWhiteSpace(command.OpName)) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_NOTNULL, "OpName");
            }
            if (string.IsNullOrWhiteSpace(command.TargetTableNo)) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_NOTNULL, "Target table");
            }
            if (command.Items == null || command.Items.Count == 0) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_NOTNULL, "Items");
            }

            // A target table holding more than one balanced unpaid order is refused. Zero or one
            // order passes, and a null result is treated like none.
            var orders = OrderQueryFacade.GetBalancedUnpaidOrdersByTableNo(command.TargetTableNo);
            if (orders != null && orders.Count() > 1) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_UNKONW, "Multiple orders for one table cannot be merged");
            }
            // Checks the caller's view of the target against the table's current order number. If
            // TargetOrderNo is null, the table must have no order (null or empty); otherwise
            // TargetOrderNo must equal it exactly. For example, TargetOrderNo "A1" passes against
            // table order "A1", but throws against "A2" or an empty table.
            var orderNo = OrderQueryFacade.GetTabletOrderNo(command.TargetTableNo);
            if ((command.TargetOrderNo == null && !string.IsNullOrEmpty(orderNo)) || (command.TargetOrderNo != null && command.TargetOrderNo != orderNo)) {
                throw new MessageException(QuokkaMessageType.QUOKKA_FIELD_UNKONW, "Target Order No.");
            }
            // The source order as stored before the merge; its BookingNo, TeamNo and TeamTables
            // are read again after the merge.
            var orderheadEntity = OrderService.GetOrderByOrderNo(command.OrderNo);
            // teamNo and teamTables stay empty unless the merge goes to a table with no order from
            // a standard tablet order and the target table has a team. In that case teamTables
            // joins all the team's table numbers with commas, such as "T1,T2,T3", and both values
            // go to OrderService.MergeOrder.
            string teamTables = "";
            string teamNo = "";
            if (string.IsNullOrEmpty(command.TargetOrderNo))
            {
                if (orderheadEntity != null && orderheadEntity.BillKind == BillKindEnum.Standard && !string.IsNullOrEmpty(command.TargetTableNo)
                    && orderheadEntity.OrderType == OrderTypeEnum.Tablet)
                {
                    teamNo = TableSetService.GetTableSetByTableNo(command.TargetTableNo).TeamNo;
                    if (!string.IsNullOrEmpty(teamNo))
                    {
                        teamTables = string.Join(",", TableSetService.ListTableSetByTeamNo(teamNo).Select(x => x.TableNo));
                    }
                }
            }
            // Starts empty and is filled only from the source order's team. It is used after the
            // merge to release those tables when the merged order is paid.
            IEnumerable<TableSet> tables = new List<TableSet>();
            if (orderheadEntity != null && orderheadEntity.BillKind == BillKindEnum.Standard && !string.IsNullOrEmpty(orderheadEntity.TeamNo)) {
                tables = TableSetService.ListTableSetByTeamNo(orderheadEntity.TeamNo);
            }
            // The policy carries the branch's other-charge and service-charge settings, the
            // surcharge window and the charge scopes from ListAll(false), and is handed to the
            // merge.
            var chargePolicy = new FeeChargeCalculatePolicy();
            var profile = ProfileService.GetProfileRootCache();
            var onlineOrderReceiver = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(command.OrderNo);
            chargePolicy.CalculateOtherChargeKind = profile.BranchInfo.CalculateOtherChargeKind;
            chargePolicy.CalculateOtherCharge = profile.BranchInfo.OtherCharge;
            chargePolicy.CalculateServiceCharge = profile.BranchInfo.AutoSurcharge;
            DateTime StartTime = profile.BranchInfo.SurchargeStartTime;
            DateTime EndTime = profile.BranchInfo.SurchargeEndTime;
            // The start time comes from the business-time rule, while the end time is rebuilt from
            // today's date. For example, an end time of 22:30:15 gives today at 22:30:15.
            StartTime = BusinessTimeRule.GetTodayOrderBeiginTime(StartTime, EndTime);
            EndTime = DateTime.Today.AddHours(profile.BranchInfo.SurchargeEndTime.Hour).AddMinutes(profile.BranchInfo.SurchargeEndTime.Minute).AddSeconds(profile.BranchInfo.SurchargeEndTime.Second);
            chargePolicy.SurchargeStartTime = StartTime;
            chargePolicy.SurchargeEndTime = EndTime;
            chargePolicy.ChargeScopes = ChargeScopeService.ListAll(false);
            // Course mode is on only when the print parameter COURSE_ENABLED exists and reads
            // true; a null or empty parameter list leaves it off. It decides which archive id is
            // sent to the kitchen screen below.
            var data = this.SysParameterService.ListByParamType(SysParamTypeEnum.Print);
            bool courseEnabled = false;
            if (data != null && data.Count() > 0)
            {
                var sysParameter = data.ToList().Where(n => n.ParamCode == "COURSE_ENABLED").FirstOrDefault();
                courseEnabled = sysParameter != null && sysParameter.GetBooleanValue();
            }
            // Both maps are filled by OrderService.MergeOrder as out parameters. Each maps one
            // kitchen screen id to another, and the second entry's finished flag and done quantity
            // are later copied onto the first.
            Dictionary<int, int> finishedHelpMap = null;
            Dictionary<int, int> doneHelpMap = null;
            using (var uow = new UnitOfWork())
            {
                // Item1 is the target order and Item2 the source order after the merge. The rest
                // of the block reads them for current state, using orderheadEntity only for values
                // from before the merge.
                var merged = OrderService.MergeOrder(command, chargePolicy, teamNo, teamTables, out finishedHelpMap, out doneHelpMap);
                var targetOrderEntity = merged.Item1;

                var sourceOrderEntity = merged.Item2;

                // All kitchen screen work here, including the status copying from the two id maps,
                // runs only when the profile's AutoSendJobListToScreen option is on.
                if (profile.PrintOptionInfo.AutoSendJobListToScreen)
                {
                    // An order is sent to the screen only if it is pay-after-dinner or credit and
                    // HoldCanPrint allows it. The builder fills three out ids; the course-category
                    // id is sent when course mode is on and that id is not blank, and the plain
                    // archive id otherwise.
                    if ((targetOrderEntity.PayAfterDinner == true || targetOrderEntity.Credit) && targetOrderEntity.HoldCanPrint())
                    {
                        var archiveId = string.Empty;
                        var suitCourseArchiveId = string.Empty;
                        var courseCategoryArchiveId = string.Empty;
                        this.PrintJobListFacade.OutBuilSendToKitchenListId(targetOrderEntity.OrderItems, profile, out archiveId, out suitCourseArchiveId, out courseCategoryArchiveId, false);
                        if (courseEnabled && !string.IsNullOrWhiteSpace(courseCategoryArchiveId))
                        {
                            this.KitchenScreenFacade.SendToScreen(targetOrderEntity.OrderNo, courseCategoryArchiveId, sendAll: false);
                        }
                        else
                        {
                            this.KitchenScreenFacade.SendToScreen(targetOrderEntity.OrderNo, archiveId, sendAll: false);
                        }
                    }
                    // The source order goes through the same check and choice of id, but its ids
                    // come from OutBuildPrintJobListId.
                    if ((sourceOrderEntity.PayAfterDinner == true || sourceOrderEntity.Credit) && sourceOrderEntity.HoldCanPrint())
                    {
                        var archiveId = string.Empty;
                        var suitCourseArchiveId = string.Empty;
                        var courseCategoryArchiveId = string.Empty;
                        this.PrintJobListFacade.OutBuildPrintJobListId(sourceOrderEntity.OrderItems, profile, out archiveId, out suitCourseArchiveId, out courseCategoryArchiveId, false);
                        if (courseEnabled && !string.IsNullOrWhiteSpace(courseCategoryArchiveId))
                        {
                            this.KitchenScreenFacade.SendToScreen(sourceOrderEntity.OrderNo, courseCategoryArchiveId, sendAll: false);
                        }
                        else
                        {
                            this.KitchenScreenFacade.SendToScreen(sourceOrderEntity.OrderNo, archiveId, sendAll: false);
                        }
                    }
                    var targetOrderNo=targetOrderEntity.OrderNo;
                    var soucerOrderNo = sourceOrderEntity.OrderNo;
                    // For each pair in doneHelpMap, both entries are looked up under the target
                    // order number. The key entry then takes the value entry's finished flag, as 1
                    // or 0, and its done quantity. A pair is skipped if either lookup returns
                    // null.
                    if (doneHelpMap != null && doneHelpMap.Count > 0)
                    {
                        foreach (var keySet in doneHelpMap)
                        {
                            var source= KitchenScreenRepository.GetById(keySet.Key, targetOrderNo);
                            var target= KitchenScreenRepository.GetById(keySet.Value, targetOrderNo);
                            if (source != null && target != null)
                            {
                                this.KitchenScreenRepository.updateDoneStatus(targetOrderNo, source.ID, target.Finished ? 1 : 0, target.DoneQty);
                            }
                        }
                    }
                    // Works like the loop above, except the key entry is looked up and updated
                    // under the source order number while the value entry still comes from the
                    // target order. For example, the pair 12→40 copies entry 40 of the target
                    // order onto entry 12 of the source order.
                    if (finishedHelpMap != null && finishedHelpMap.Count > 0)
                    {
                        foreach (var keySet in finishedHelpMap)
                        {
                            var source = KitchenScreenRepository.GetById(keySet.Key, soucerOrderNo);
                            var target = KitchenScreenRepository.GetById(keySet.Value, targetOrderNo);
                            if (source != null && target != null)
                            {
                                this.KitchenScreenRepository.updateDoneStatus(soucerOrderNo, source.ID, target.Finished ? 1 : 0, target.DoneQty);
                            }
                        }
                    }
                }

                // Only when an online receiver record was found for the source order number is the
                // merged target order queued for bus sync. A credit target with an amount of zero
                // or less also queues a table-used record.
                if (onlineOrderReceiver != null)
                {
                    SyncBusDataTableService.addOrderSyncBusData(targetOrderEntity);
                }
                if (onlineOrderReceiver != null && targetOrderEntity.Credit && targetOrderEntity.Amount <= 0)
                {
                    SyncBusDataTableService.addTableUsedSyncBusData(targetOrderEntity);
                }
                //处理订座转单
                if (!string.IsNullOrEmpty(orderheadEntity.BookingNo) && string.IsNullOrEmpty(merged.Item1.BookingNo)) {
                    var booking = BookingService.GetById(orderheadEntity.BookingNo);
                    booking.TableNo = string.IsNullOrEmpty(merged.Item2.TeamTables) ? merged.Item2.TableNo : merged.Item2.TeamTables;
                    BookingService.UpdateById(booking, booking.BookingNo, null);
                    SyncBusDataTableService.addBookingSyncBusData(booking.BookingNo);
                    SyncChangeDataTableService.addBookingSyncChangeData(booking.BookingNo);
                    
                }

                // A paid standard target order that has a table frees its tables. Each table of
                // the source order's former team has its team number and locker name cleared and
                // its team time set to now. The target table is then set to Ready and its
                // push-process entry is removed by order number.
                if (merged.Item1.PaymentStatus == OrderPaymentStatusEnum.Paid && merged.Item1.BillKind == BillKindEnum.Standard) {
                    if (!string.IsNullOrEmpty(merged.Item1.TableNo)) {
                        if (tables.Count() > 0) {
                            foreach (var pad in tables) {
                                pad.TeamNo = "";
                                pad.TeamLocalTime = DateTime.Now;
                                pad.TableLockerName = "";
                                TableSetService.UpdateById(pad, pad.TableNo, null);
                            }
                            // The cloud is asked to split the team only when the local licence has
                            // at least one online-order, qrcode-order or reservation seat. The
                            // request names the source order's team and team tables. A failed
                            // split is only logged, and the local table release still goes ahead.
                            var licenseBean = OrganizationSettingService.GetLocalLicenseSetting();
                            if (licenseBean.GetLicenseCount("online-order") > 0 || 
                                licenseBean.GetLicenseCount("qrcode-order") > 0 ||
                                licenseBean.GetLicenseCount("reservation") > 0) {
                                var mergeTableReq = new MergeTableReq()
                                {
                                    teamNo = orderheadEntity.TeamNo,
                                    tableNos = orderheadEntity.TeamTables,
                                    teamLocalTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"),
                                    operateBy = "system"
                                };
                                var splitTableRes = this.OnlineSettingService.SplitTable(mergeTableReq);
                                if (!splitTableRes.isSuccess())
                                {
                                    LogHelper.Info("移桌云端桌位解绑失败，orderNo:" + command.OrderNo);
                                }
                            }
                        }
                        this.TableSetService.UpdateTableStatus(merged.Item1.TableNo, TableStatusEnum.Ready, false);
                        PushProcessRepository.RemoveById(merged.Item1.OrderNo);
                    }
                }
                    

                // Runs only when no target order number was given, the source order is a tablet
                // order and its table number is blank. It then calls UpdateTableStatus with that
                // table number, Ready and true.
                if (string.IsNullOrEmpty(command.TargetOrderNo) && merged.Item2.OrderType == OrderTypeEnum.Tablet && string.IsNullOrWhiteSpace(merged.Item2.TableNo)) {
                    TableSetService.UpdateTableStatus(merged.Item2.TableNo, TableStatusEnum.Ready, true);
                }
                // Nothing done inside the unit of work is completed unless execution reaches this
                // line. An exception in the merge or in any sync or table update leaves it
                // uncompleted.
                uow.Complete();
            }
            // Reaching this line means the unit of work was completed; true is the only value the
            // method returns.
            return BooleanResult.Value(true);
        }

    }
}
