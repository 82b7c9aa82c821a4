/*
 * Keeps local table bookings and the remote reservation service in step for the merchant and
 * branch held in RequestContext. ProcessH5CancelList and AutoReservationProcess pull lists from
 * BookTableService, change local bookings through TableOrdersFacade, and report a state back.
 * SyncBalanced and CheckOutSync instead scan change records from the last six hours, switch
 * RequestContext to each record's merchant and branch, push an arrival or checkout state, and then
 * mark the record. Every remote status request is built by assmbleOrderStatusCommand. Each
 * per-record loop catches and logs its own exceptions, so one bad record does not stop the rest.
 */
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Online.Service.Dommain.TableReservation;
using Ralvario.Quokka.Online.Service.Dommain;
using Ralvario.Quokka.Online.Service.Queries;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Facade.Order
{
    public class TableReservationFacade
    {
        [Inject]
        public ISyncChangeDataTableService SyncChangeDataTableService { get; set; }

        [Inject]
        public IBookingService BookingService { get; set; }

        [Inject]
        public TableOrdersFacade TableOrdersFacade { get; set; }

        [Inject]
        public IBookTableService BookTableService { get; set; }

        [Inject]
        public IOrderService OrderService { get; set; }

        /// <summary>
        /// 处理H5订台取消单
        /// </summary>
        public void ProcessH5CancelList()
        {
            // Only the Data payload is read; a response that failed but still carries records is
            // processed the same as a successful one.
            var listData = this.BookTableService.GetH5CancelOrderList(RequestContext.MerchantId, RequestContext.BranchId).Data;
            if(listData==null || listData.RecordList == null || listData.RecordList.Count==0)
            {
                return;
            }
            foreach (var reservationId in listData.RecordList)
            {
                // reservationId is a string here; long.Parse throws on a non-numeric id, and the
                // catch below logs it and moves on to the next id.
                try
                {
                    var booking = BookingService.GetBookingTableByThirdId(reservationId);
                    var dbStatus = new TableOrderStatusReq();
                    dbStatus.reservationId = long.Parse(reservationId);
                    //在本地不存在，说明取消
                    dbStatus.state = booking == null ? 7 : 6;
                    dbStatus.latestDdaUpdateTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime);
                    dbStatus.operateBy = "SYSTEM OPREATER";
                    dbStatus.merchantId = RequestContext.MerchantId;
                    dbStatus.branchId = RequestContext.BranchId;
                    dbStatus.refundAmountCent = (int)0m;
                    if(booking!=null)
                    {
                        // The local booking is removed before the remote status is updated, so if
                        // the removal throws, no status is sent for this id.
                        this.TableOrdersFacade.RemoveById(booking);
                    }
                    this.BookTableService.UpdateTableOrderStatus(dbStatus);
                }catch(Exception e)
                {
                    LogHelper.Error($"订单:{reservationId}取消异常", e);
                }
            }
        }

        /// <summary>
        /// 预约订单的增量添加。主要是由于远程数据在本地不存在。
        /// </summary>
        public void SyncBalanced()
        {
            // The query range ends now and starts six hours earlier, so only change records
            // written in that span are examined on each run.
            var merchatId = RequestContext.MerchantId;
            var branchId = RequestContext.BranchId;
            var endDate = DateUtils.LocalTime;
            var beginDate = endDate.AddHours(-6);
            var listChangeData = this.SyncChangeDataTableService.ListChangeDataByTime("BookTable", beginDate, endDate);
            if (listChangeData == null)
            {
                return;
            }
            foreach (var item in listChangeData)
            {
                // Records that carry no merchant or branch fall back to the statically configured
                // ones. Because RequestContext is overwritten per record, calls made later in the
                // loop run for that record's merchant and branch.
                if (!string.IsNullOrEmpty(item.MerchantId) && !string.IsNullOrEmpty(item.BranchId))
                {
                    RequestContext.SetValue(item.MerchantId, item.BranchId);
                }else
                {
                    RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                }
                // status stays 0 only if the remote update below is attempted and fails; otherwise
                // the record is marked 1, meaning it will not need handling again.
                var status = 0;
                try
                {
                    // INSERT and DELETE records are only marked as handled; no remote call is made
                    // for them.
                    if (item.OptionType.Equals("INSERT") || item.OptionType.Equals("DELETE"))
                    {
                        status = 1;
                    }
                    else if (item.OptionType.Equals("UPDATE"))
                    {
                        var bookingTable = BookingService.GetBookingTableByBookNo(item.TableBusNo);
                        // Set before the lookup, so an UPDATE whose booking is missing, too old or
                        // not yet arrived is still marked as handled.
                        status = 1;
                        if (bookingTable != null )
                        {
                            var bookingTime = bookingTable.BookingDate;                            
                            // Example: a booking dated three days ago with Arrived true and Credit
                            // false passes the seven-day check and sends state 4; with Credit true
                            // it sends 5 instead.
                            if (bookingTime.CompareTo(DateUtils.NowTime.AddDays(-7)) >0 && bookingTable.Arrived)
                            {
                                var onlineStatus = 4;//到店
                                if (bookingTable.Credit)
                                {
                                    onlineStatus = 5;//结账
                                }
                                var updateCommand = this.assmbleOrderStatusCommand(RequestContext.MerchantId, RequestContext.BranchId, onlineStatus, bookingTable.BookingNo, bookingTable.ThirdBusId, 0L,bookingTable.TableNo);
                                status = BookTableService.UpdateTableOrderStatus(updateCommand).isSuccess() ? 1 : 0;
                            }
                        }
                    }
                    item.Status = status;
                    // If anything above throws, this write is skipped and the record keeps its
                    // previous status.
                    SyncChangeDataTableService.UpdateById(item, item.BuzId.ToString(), null);
                }catch(Exception e)
                {
                    LogHelper.Info($"syncChangeDataTable单号:{item.TableBusNo}到点状态同步失败，失败原因:{e.Message??""}");
                }
            }
        }

        /// <summary>
        /// 判断单号对应的插入动作是否存在
        /// </summary>
        /// <param name="listChangeData">待处理的时间轴数据</param>
        /// <param name="tableBusNo">判断的单号</param>
        /// <returns></returns>
        public bool CheckExistInsert(IEnumerable<SyncChangeDataTable> listChangeData, string tableBusNo)
        {
            var isCanSync = false;
            foreach (var item in listChangeData)
            {
                // Matches only INSERT records for the same number that are still at status 0, and
                // stops at the first one found.
                if (item.OptionType.Equals("INSERT") && item.TableBusNo.Equals(tableBusNo) && item.Status == 0)
                {
                    isCanSync = true;
                    break;
                }
            }
            return isCanSync;
        }

        /// <summary>
        /// 获取当前的时间轴
        /// </summary>
        /// <param name="listChangeData"></param>
        /// <param name="lastDDATime">此次最新可操作时间，仅仅考虑其他操作时间</param>
        /// <returns></returns>
        private LinkedList<SyncChangeDataTable> GetCurChangeData(IEnumerable<SyncChangeDataTable> listChangeData, DateTime lastDDATime)
        {
            // Copies every record in input order into a linked list.
            LinkedList<SyncChangeDataTable> curActions = new LinkedList<SyncChangeDataTable>();
            foreach (var curItem in listChangeData)
            {
                curActions.AddLast(curItem);
            }
            return curActions;
        }


        /// <summary>
        /// Builds the status request shared by every status push. long.Parse makes a null or
        /// non-numeric thirdBusId throw, and each caller's catch handles that; latestDdaUpdateTime
        /// is always stamped with the current local time.
        /// </summary>
        private TableOrderStatusReq assmbleOrderStatusCommand(string merchantId, string branchId, int onlineStatus, string bookingNo, string thirdBusId, long latestOrderUpdateTime,string tableNos)
        {
            var req = new TableOrderStatusReq()
            {
                merchantId = merchantId,
                branchId = branchId,
                ddaBusinessId = bookingNo,
                tableNos= tableNos,
                state = onlineStatus,
                reservationId = long.Parse(thirdBusId),
                latestDdaUpdateTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime),
                latestOrderUpdateTime = latestOrderUpdateTime,
                operateBy = "SYSTEM"
            };
            return req;
        }

        /// <summary>
        /// Maps a local booking onto a reservation message, formatting both times as "yyyy-MM-dd
        /// HH:mm:ss". Like the status builder, it throws if ThirdBusId is not a number.
        /// </summary>
        private TableOrderMsgReq assmbleReservationMsg(string merchantId, string branchId, Ralvario.Quokka.Order.Service.Domain.Entity.Booking booking)
        {
            var req = new TableOrderMsgReq()
            {
                merchantId = merchantId,
                branchId = branchId,
                ddaBusinessId = booking.BookingNo,
                startBookingDate = booking.BookingDate.ToString("yyyy-MM-dd HH:mm:ss"),
                endBookingDate = booking.ExpireTime.ToString("yyyy-MM-dd HH:mm:ss"),
                tableCode = booking.TableNo,
                numberOfPeople = booking.Persons,
                phone = booking.Mobile,
                latestDdaUpdateTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime),
                note = booking.Notes,
                reservationId = long.Parse(booking.ThirdBusId),
                receivedStatus = true,
                operateBy = "SYSTEM"
            };
            return req;
        }


        /// <summary>
        /// 处理预定订单
        /// </summary>
        public void AutoReservationProcess()
        {            
            string merchatId = RequestContext.MerchantId;
            string branchId = RequestContext.BranchId;
            var rsp = BookTableService.GetTableAutoOrderList(merchatId, branchId);
            // Nothing happens unless the call succeeds and returns at least one record.
            if (rsp.isSuccess() && rsp.Data != null && rsp.Data.RecordList!=null && rsp.Data.RecordList.Count>0)
            {
                foreach(var item in rsp.Data.RecordList)
                {
                    try
                    {
                        //接受预定订单
                        TableReservationCreateReq apiReq = new TableReservationCreateReq();
                        // kind is nullable; .Value throws when it is missing, and the catch logs
                        // the failure so the record is skipped.
                        apiReq.Kind = item.kind.Value;
                        apiReq.CustomerName = item.customerName;
                        apiReq.Telephone = item.phone;
                        apiReq.TableNo = item.items;
                        apiReq.BookingDate = item.bookingTime;
                        apiReq.ExpireTime = item.expireTime;
                        apiReq.Notes = string.Empty;
                        apiReq.Arrived = 0;
                        apiReq.OpName = "SYSYTEM_AUTO";
                        apiReq.ThirdBusId = item.reservationId.ToString();
                        apiReq.Persons = item.numberOfPeople;
                        apiReq.Deposit = item.deposit;
                        apiReq.MemberId = item.memberCode;
                        // Any local booking already linked to this reservation is removed before a
                        // new one is created, so processing the same reservation again replaces
                        // the booking rather than duplicating it.
                        var existBooking = BookingService.GetBookingTableByThirdId(item.reservationId.ToString());
                        if(existBooking!=null)
                        {
                            this.TableOrdersFacade.RemoveById(existBooking);
                        }
                        // An empty booking number means creation did not produce a booking, so no
                        // status is reported and the reservation remains for a later run.
                        var bookingNo = TableOrdersFacade.CreateBookTable(apiReq);
                        if (!string.IsNullOrEmpty(bookingNo))
                        {
                            // Reports state 2 with the reservation's own latestOrderUpdateTime and
                            // no table list.
                            var receRsp = this.assmbleOrderStatusCommand(merchatId, branchId, 2, bookingNo, apiReq.ThirdBusId, item.latestOrderUpdateTime,string.Empty);
                            BookTableService.UpdateTableOrderStatus(receRsp);
                        }
                       
                    }catch (Exception e)
                    {
                        LogHelper.Error($"桌位预定订单:{item.reservationId}接单失败", e);
                        continue;
                    }

                }
                
            }
           

        }



        /// <summary>
        /// 预定单结账回调
        /// </summary>
        public void CheckOutSync()
        {
            // Despite the names, beginTime is now and endTime is six hours earlier; they are
            // passed in (earlier, later) order.
            var beginTime = DateTime.Now;
            var endTime = beginTime.AddHours(-6);
            var listChangeData = this.SyncChangeDataTableService.ListPartionNotSyncChangeData("OrderH", 1, endTime, beginTime);
            if (listChangeData == null)
            {
                return;
            }
            foreach (var item in listChangeData)
            {
                if (!string.IsNullOrEmpty(item.MerchantId) && !string.IsNullOrEmpty(item.BranchId))
                {
                    RequestContext.SetValue(item.MerchantId, item.BranchId);
                }
                else
                {
                    RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                }
                try
                {
                    var orderObj = OrderService.GetOrderByOrderNoWithNoItem(item.TableBusNo);
                    // Orders that are not credited have nothing to report, so the change record is
                    // marked as synced and skipped.
                    if (!orderObj.Credit)
                    {
                        SyncChangeDataTableService.UpdateSyncChangeDateSuccessBefor(item.TableName, item.TableBusNo, item.BuzId);
                        continue;
                    }
                    if (orderObj.Credit)
                    {
                        // A credited order with no booking number is not tied to a reservation, so
                        // its record is marked and skipped.
                        if (string.IsNullOrEmpty(orderObj.BookingNo))
                        {
                            SyncChangeDataTableService.UpdateSyncChangeDateSuccessBefor(item.TableName, item.TableBusNo, item.BuzId);
                            continue;
                        }
                        var bookingTable = BookingService.GetBookingTableByBookNo(orderObj.BookingNo);
                        // If the booking cannot be found, the record is left unmarked, so it stays
                        // available for the next run.
                        if (bookingTable == null)
                        {
                            continue;
                        }
                        // A credited order whose booking has not arrived, or has no remote id, is
                        // also left unmarked.
                        if (bookingTable.Arrived && !string.IsNullOrEmpty(bookingTable.ThirdBusId))
                        {
                            var curStatus = 5;
                            var updateCommand = this.assmbleOrderStatusCommand(RequestContext.MerchantId, RequestContext.BranchId, curStatus, bookingTable.BookingNo, bookingTable.ThirdBusId, 0L,bookingTable.TableNo);
                            // The change record is marked only after the remote service accepts
                            // state 5, so a rejected update is retried on a later run.
                            if (BookTableService.UpdateTableOrderStatus(updateCommand).isSuccess())
                            {
                                SyncChangeDataTableService.UpdateSyncChangeDateSuccessBefor(item.TableName, item.TableBusNo, item.BuzId);
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    LogHelper.Info($"预定订单:{item.TableBusNo}支付状态同步失败，失败原因:{e.Message??""}");
                }
            }
        }
    }
}
