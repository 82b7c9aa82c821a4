/*
 * Links a branch's local booking table with a cloud reservation service, so that a reservation
 * stays matched on both sides when it is made, confirmed, changed or cancelled. Local rows are
 * read and written through BookingService, cloud calls go through BookTableService, and local
 * edits are recorded with SyncChangeDataTableService. Every cloud call is scoped to the merchant
 * and branch taken from RequestContext, not from the caller. A local row is tied to its cloud
 * reservation by storing the reservation id in ThirdBusId, which is how PushBooking, Confirm,
 * UpdateTableOrderMsg and CancelOrder find it again. Before a booking is pushed or changed, table
 * clashes are checked against the stored local bookings.
 */
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;
using Ralvario.Quokka.Online.Service.Dommain.TableReservation;
using Ralvario.Quokka.Online.Service.Queries;

namespace Ralvario.Quokka.Facade.Order
{
    /// <summary>
    /// Holds no state beyond the injected services, and each method reads merchant and branch from
    /// RequestContext at call time.
    /// </summary>
    public class TableOrdersFacade
    {
        /// <summary>
        /// The three services are set by Ninject property injection. An instance made with new
        /// outside the container has them null, and the methods that use them then fail.
        /// </summary>
        [Ninject.Inject]
        public IBookingService BookingService { get; set; }

        [Ninject.Inject]
        public IBookTableService BookTableService { get; set; }

        [Ninject.Inject]
        public ISyncChangeDataTableService SyncChangeDataTableService { get; set; }

        /// <summary>
        /// Builds a probe Booking from a list entry and reports whether BookingService finds a
        /// matching row. Which fields take part in the match is decided by GetBookingTableByParam.
        /// The name is cut to 30 characters, the same limit applied when bookings are stored.
        /// </summary>
        public bool CheckBookingExists(TableOrderListDTO orderListDTO)
        {
            Booking bookingTable = new Booking();
            bookingTable.CustomerName = orderListDTO.customerName?.Length > 30 ? orderListDTO.customerName.Substring(0, 30) : orderListDTO.customerName;
            bookingTable.Telephone = orderListDTO.phone;
            bookingTable.Persons = orderListDTO.numberOfPeople;
            // kind is required here: if it is null, reading Value throws instead of producing a
            // probe.
            bookingTable.Kind = orderListDTO.kind!.Value;
            bookingTable.TableNo = orderListDTO.items;
            // Both times arrive as Unix millisecond timestamps and are turned into local DateTimes
            // by GetTime.
            bookingTable.BookingDate = GetTime(orderListDTO.bookingTime);
            bookingTable.ExpireTime = GetTime(orderListDTO.expireTime);
            return BookingService.GetBookingTableByParam(bookingTable) != null;
        }

        /// <summary>
        /// Marks a stored booking as arrived, saves it, then queues a sync record for it. The sync
        /// record is added whatever UpdateById returns, and the method returns the update result.
        /// </summary>
        public bool BookingArrived(string BookingNo)
        {
            Booking bookingTable = BookingService.GetBookingTableByBookNo(BookingNo);
            bookingTable.Arrived = true;
            bool b = UpdateById(bookingTable);
            SyncChangeDataTableService.addBookingSyncChangeData(BookingNo);
            return b;
        }
        /// <summary>
        /// Creates and saves a local booking from a reservation request and returns the number
        /// drawn from GetNextBookNo. A missing name becomes empty, and a longer one keeps its first
        /// 30 characters, so a 35-character name keeps characters 0 to 29. Arrived is true only for
        /// the value 1. Company, Fax and Address are blank, and Mobile repeats Telephone.
        /// </summary>
        public string CreateBookTable(TableReservationCreateReq createReq)
        {
            Booking bookingTable = new Booking();
            bookingTable.Kind              = createReq.Kind;
            string CustomerName = string.IsNullOrEmpty(createReq.CustomerName) ? "" : createReq.CustomerName.Length > 30 ? createReq.CustomerName.Substring(0, 30) : createReq.CustomerName;
            bookingTable.CustomerName      = CustomerName; 
            bookingTable.Telephone         = createReq.Telephone;
            bookingTable.BookingDate  = GetTime(createReq.BookingDate);
            bookingTable.ExpireTime = GetTime(createReq.ExpireTime);
            bookingTable.Notes             = createReq.Notes;
            bookingTable.Arrived           = createReq.Arrived == 1;
            bookingTable.OpName            = createReq.OpName;
            bookingTable.TableNo           = createReq.TableNo;
            // RecordDate is the server's local time of creation, not the booking time.
            bookingTable.RecordDate        = DateUtils.LocalTime;
            bookingTable.Company           = "";
            bookingTable.Fax               = "";
            bookingTable.Mobile            = createReq.Telephone;
            bookingTable.Address           = "";
            bookingTable.BookingNo         = BookingService.GetNextBookNo();
            bookingTable.ThirdBusId        = createReq.ThirdBusId;
            bookingTable.Persons           = createReq.Persons;
            bookingTable.Prepaid           = createReq.Deposit;
            bookingTable.MemberID          = createReq.MemberId;
            BookingService.Add(bookingTable);
            return bookingTable.BookingNo;
        }
        /// <summary>
        /// Reads the timestamp as milliseconds since the Unix epoch and shifts it to the machine's
        /// time zone, so 0 gives midnight on 1 January 1970 UTC in local time. The returned
        /// DateTime has Kind Unspecified, and values outside DateTimeOffset's range throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime GetTime(long timeStamp, bool AccurateToMilliseconds = true)
        {
            DateTimeOffset startTime = DateTimeOffset.FromUnixTimeMilliseconds(timeStamp);
            if (!AccurateToMilliseconds)
            {
                startTime = DateTimeOffset.FromUnixTimeMilliseconds(timeStamp);
            }
            return startTime.ToLocalTime().DateTime;
        }
        public RespMessage<ItemListRecord<TableOrderListDTO>> GetTableOrderList(TableOrderListReq command)
        {
            // The caller's merchant and branch are overwritten with the current request's values.
            command.merchantId = RequestContext.MerchantId;
            command.branchId = RequestContext.BranchId;
            return BookTableService.GetTableOrderList(command);
        }

        public RespMessage<ItemListRecord<DepositSettingDTO>> QueryDepositSetting(int type) { 
            // type is forwarded unchanged, together with the request's merchant and branch.
            return BookTableService.QueryDepositSetting(RequestContext.MerchantId, RequestContext.BranchId, type);
        }

        public RespMessage<ReservationSettingDTO> QuerySettingInfo()
        {
            return BookTableService.QuerySettingInfo(RequestContext.MerchantId, RequestContext.BranchId);
        }

        public RespMessage<TableOrderDetailDTO> GetTableOrderDetail(string onlineNo, string ddaNo)
        {
            return BookTableService.GetTableOrderDetail(RequestContext.MerchantId, RequestContext.BranchId, onlineNo, ddaNo);
        }

        /// <summary>
        /// Places a new reservation in the cloud for the chosen meal time and tables, then mirrors
        /// it as a local booking and sends the local number back to the cloud. The meal period for
        /// mealDate is formatted as yyyy-MM-dd HH:mm:ss because ChecktTableIsOccupy parses strings.
        /// Passing an empty booking number skips only stored rows whose number is empty, so every
        /// numbered booking counts as a possible clash.
        /// </summary>
        public RespMessage<TableOrderPlacelDTO> PushBooking(TableOrderPlaceReq command)
        {
            TableMealTimeSettingDTO mealTime = GetTimeByTimeId(command.mealTimeId);
            string mealstartTime = mealTime.GetStartTime(command.mealDate).ToString("yyyy-MM-dd HH:mm:ss");
            string mealendTime = mealTime.GetEndTime(command.mealDate).ToString("yyyy-MM-dd HH:mm:ss");
            if (ChecktTableIsOccupy("", command.GetTableCodeStr(command.tableCodeList), mealstartTime, mealendTime))
            {
                throw new MessageException(" Table occupied during booking time ");
            }
            // Source, merchant, branch and update time are stamped here and override whatever the
            // caller sent.
            command.source = 3;
            command.merchantId = RequestContext.MerchantId;
            command.branchId = RequestContext.BranchId;
            command.latestDdaUpdateTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime);
            RespMessage<TableOrderPlacelDTO> rs = BookTableService.PushBooking(command);
            // A failed push throws with the cloud's message, and nothing is created locally.
            if (rs.isSuccess())
            {
                TableOrderPlacelDTO data = rs.Data;
                TableReservationCreateReq reservationCreateReq = new TableReservationCreateReq();
                reservationCreateReq.Kind = mealTime.kind;
                reservationCreateReq.CustomerName = command.customerName;
                reservationCreateReq.Telephone = command.phone;
                reservationCreateReq.TableNo = command.GetTableCodeStr(command.tableCodeList);
                // The local booking covers the same meal period as the cloud push.
                reservationCreateReq.BookingDate = DateUtils.ConvertDateTimeToLong(mealTime.GetStartTime(command.mealDate));
                reservationCreateReq.ExpireTime = DateUtils.ConvertDateTimeToLong(mealTime.GetEndTime(command.mealDate));
                reservationCreateReq.Notes = "";
                reservationCreateReq.Arrived = 0;
                reservationCreateReq.OpName = command.operateBy;
                // ThirdBusId holds the cloud reservation id, which later lookups through
                // GetBookingTableByThirdId use to find this row.
                reservationCreateReq.ThirdBusId = data.reservationId.ToString();
                reservationCreateReq.Persons = command.numberOfPeople;
                // Bookings placed from this path carry no deposit.
                reservationCreateReq.Deposit = 0;
                string bookNo = CreateBookTable(reservationCreateReq);
                // The local record is created before the cloud accept call because the accept
                // sends the new local booking number. If the accept returns false or throws, the
                // local row found by the reservation id is removed so the branch keeps no booking
                // the cloud does not know.
                bool accepted;
                try
                {
                    accepted = BookTableService.BookingAccept(RequestContext.MerchantId , RequestContext.BranchId, long.Parse(data.reservationId), bookNo, command.operateBy);
                }
                catch
                {
                    RemoveById(BookingService.GetBookingTableByThirdId(data.reservationId.ToString()));
                    // A bare throw rethrows the original exception, with its stack, after the
                    // local row is removed.
                    throw;
                }
                if (!accepted) {
                    Booking updatebookingTable = BookingService.GetBookingTableByThirdId(data.reservationId.ToString());
                    RemoveById(updatebookingTable);
                    throw new MessageException(" Offline booking failed");
                }
            }
            else {
                throw new MessageException(rs.Message);
            }
            return rs;
        }
        /// <summary>
        /// Requests the next booking number and discards it.
        /// </summary>
        public void GetNextBookNo()
        {
            BookingService.GetNextBookNo();
        }
        /// <summary>
        /// Returns the response's Data as it is; the success flag is not checked.
        /// </summary>
        private TableMealTimeSettingDTO GetTimeByTimeId(long mealTimeId)
        {
            return BookTableService.GetMealTimeById(RequestContext.MerchantId, RequestContext.BranchId, mealTimeId).Data;
        }

        /// <summary>
        /// Builds the cloud update request from a branch edit. The reservation, tag and meal time
        /// ids arrive as strings and go through long.Parse, which throws for null or non-numeric
        /// text. tagId is optional and keeps its default when empty. The start and end strings use
        /// the same yyyy-MM-dd HH:mm:ss form as PushBooking, so UpdateTableOrderMsg can pass them
        /// to ChecktTableIsOccupy and Convert.ToDateTime.
        /// </summary>
        private TableOrderMsgReq AssmbleUpdateMsg(TableUpdateOrderMsgReq req)
        {
            TableOrderMsgReq sendreq = new TableOrderMsgReq();
            sendreq.merchantId = RequestContext.MerchantId;
            sendreq.branchId = RequestContext.BranchId;
            sendreq.reservationId = long.Parse(req.reservationId);
            sendreq.ddaBusinessId = req.ddaBusinessId;
            sendreq.tableCode = req.tableCode;
            sendreq.numberOfPeople = req.numberOfPeople;
            sendreq.phone = req.phone;
            sendreq.email = req.email;
            sendreq.note = req.note;
            sendreq.operateBy = req.operateBy;
            sendreq.reservationId = long.Parse(req.reservationId);
            sendreq.customerName = req.customerName;
            if (!string.IsNullOrEmpty(req.tagId)) {
                sendreq.tagId = long.Parse(req.tagId);
            }
            TableMealTimeSettingDTO mealTime = GetTimeByTimeId(long.Parse(req.mealTimeId));
            sendreq.startBookingDate = mealTime.GetStartTime(req.mealDate).ToString("yyyy-MM-dd HH:mm:ss");
            sendreq.endBookingDate = mealTime.GetEndTime(req.mealDate).ToString("yyyy-MM-dd HH:mm:ss");
            return sendreq;
        }
        /// <summary>
        /// Accepts a cloud reservation at the branch. It reads the reservation's detail from the
        /// cloud, creates a local booking and reports the local number back through BookingAccept.
        /// A reservation that already has a local row, matched by ThirdBusId, is refused with an
        /// exception, so confirming twice cannot create two rows. If the detail request fails,
        /// nothing is created and the result is false. When the cloud rejects the accept, the new
        /// local row is removed before the method throws.
        /// </summary>
        public ResponseMessage Confirm(long reservationId)
        {

            RespMessage<TableOrderDetailDTO> orderDetailDTO =  BookTableService.GetTableOrderDetail(RequestContext.MerchantId, RequestContext.BranchId, reservationId.ToString(), "");
            bool confrimResult = false;
            if (orderDetailDTO.isSuccess())
            {
                Booking bookingTableThrd = BookingService.GetBookingTableByThirdId(reservationId.ToString());
                TableOrderDetailDTO orderDetail = orderDetailDTO.Data;
                if (bookingTableThrd == null)
                {
                    TableReservationCreateReq reservationCreateReq = new TableReservationCreateReq();
                    reservationCreateReq.Kind = orderDetail.kind;
                    reservationCreateReq.CustomerName = orderDetail.customerName;
                    reservationCreateReq.Telephone = orderDetail.phone;
                    reservationCreateReq.TableNo = orderDetail.items;
                    // The detail's booking and expire times are passed through unchanged as
                    // timestamps for CreateBookTable to convert.
                    reservationCreateReq.BookingDate = orderDetail.bookingTime;
                    reservationCreateReq.ExpireTime = orderDetail.expireTime;
                    reservationCreateReq.Notes = "";
                    reservationCreateReq.Arrived = 0;
                    // The fixed operator name marks rows from this confirm path, both locally and
                    // in the accept call.
                    reservationCreateReq.OpName = "BRANCH CONFIRM";
                    reservationCreateReq.ThirdBusId = reservationId.ToString();
                    reservationCreateReq.Persons = orderDetail.numberOfPeople;
                    reservationCreateReq.Deposit = orderDetail.deposit;
                    reservationCreateReq.MemberId = orderDetail.memberCode;
                    string bookNo = CreateBookTable(reservationCreateReq);
                    if (!(confrimResult = BookTableService.BookingAccept(RequestContext.MerchantId, RequestContext.BranchId, reservationId, bookNo, "BRANCH CONFIRM")))
                    {
                        Booking updatebookingTable = BookingService.GetBookingTableByThirdId(reservationId.ToString());
                        RemoveById(updatebookingTable);
                        throw new MessageException("Update Cloud Exception");
                    }
                }
                else
                {
                    throw new MessageException("The Table Already exists");
                }
            }
            return ResponseMessage.BoolMessage(confrimResult);
        }
        /// <summary>
        /// Sends a branch edit of a reservation to the cloud and, when a local row exists, applies
        /// the same changes to it. The clash check excludes the row's own booking number, so a
        /// booking never clashes with its own tables; with no local row, an empty number is passed.
        /// receivedStatus tells the cloud whether the branch holds a local copy. A cloud failure
        /// throws its message and changes nothing locally. The detail is read again from the cloud
        /// only when the step succeeded; otherwise an empty DTO is returned as a success.
        /// </summary>
        public RespMessage<TableOrderDetailDTO> UpdateTableOrderMsg(TableUpdateOrderMsgReq updateMsg)
        {
            TableOrderDetailDTO reDate = new TableOrderDetailDTO();
            TableOrderMsgReq cloudreq = AssmbleUpdateMsg(updateMsg);
            Booking bookingTable = GetBookingTableByThirdId(cloudreq.reservationId.ToString());
            if (ChecktTableIsOccupy(bookingTable == null ? "" : bookingTable.BookingNo , updateMsg.tableCode, cloudreq.startBookingDate, cloudreq.endBookingDate))
            {
                throw new MessageException("Table No is Invaild!");
            }
            cloudreq.receivedStatus = bookingTable != null;
            ResponseMessage rs = BookTableService.UpdateTableOrderMsg(cloudreq);
            bool booktableMsgResult = false;
            if (rs.isSuccess() && bookingTable != null)
            {
                // The dates are parsed back from the yyyy-MM-dd HH:mm:ss strings built by
                // AssmbleUpdateMsg, using the current culture.
                bookingTable.BookingDate= Convert.ToDateTime(cloudreq.startBookingDate);
                bookingTable.ExpireTime =  Convert.ToDateTime(cloudreq.endBookingDate);
                bookingTable.Persons = cloudreq.numberOfPeople;
                bookingTable.TableNo = cloudreq.tableCode;
                bookingTable.Mobile = cloudreq.phone;
                bookingTable.CustomerName = updateMsg.customerName?.Length > 30 ? updateMsg.customerName.Substring(0, 30) : updateMsg.customerName;
                booktableMsgResult = UpdateById(bookingTable);
                // The sync record is queued after the save and is keyed by the local booking
                // number.
                SyncChangeDataTableService.addBookingSyncChangeData(bookingTable.BookingNo);
            }
            else if (rs.isSuccess())
            {
                booktableMsgResult = rs.isSuccess();
            }
            else
            {
                throw new MessageException(rs.Message);
            }
            if (booktableMsgResult) {
                reDate = GetTableOrderDetail(cloudreq.reservationId.ToString(), "").Data;
            }
            
            return RespMessage<TableOrderDetailDTO>.Success(reDate);
        }

        /// <summary>
        /// Returns true when any stored booking in the time window, other than bookingNo, shares at
        /// least one table code. For example, tableCode "A1,A2" against a stored TableNo "B3,A2"
        /// gives true on A2. Which rows fall in the window is decided by ListBookingByTime, and
        /// both loops stop at the first match.
        /// </summary>
        private bool ChecktTableIsOccupy(string bookingNo, string tableCode, string startTime, string endTime) {
            bool isOccupy = false;
            DateTime startTimeDate = Convert.ToDateTime(startTime);
            DateTime endTimeDate = Convert.ToDateTime(endTime);
            foreach (Booking tableBooking in BookingService.ListBookingByTime(startTimeDate, endTimeDate).Where((x) => { return x.BookingNo != bookingNo; }).ToList()) {
                foreach (var code in tableCode.Split(','))
                {
                    // Each code is matched exactly against the stored comma-separated table list.
                    // Empty codes, such as from a trailing comma, are ignored.
                    if (code.Length > 0 && tableBooking.TableNo.Split(',').Contains(code))
                    {
                        isOccupy = true;
                        break;
                    }
                }
                if (isOccupy) {
                    break;
                }
            }
            return isOccupy;
        }
        /// <summary>
        /// Cancels a reservation in the cloud, first deleting the local row when there is one. The
        /// delete is refused while sync records for the booking are still pending, and a failed
        /// delete throws the same message, so the cloud is only told once the local row is gone.
        /// The result reflects only whether the cloud status update succeeded.
        /// </summary>
        public ResponseMessage CancelOrder(TableCancelOrderMsgReq cancelOrderMsgReq) {
            Booking bookingTable = GetBookingTableByThirdId(cancelOrderMsgReq.reservationId.ToString());
            if (bookingTable != null) {
                //如果订单的取消同步事件未完成
                if (SyncChangeDataTableService.ListSyncChangeDataByBusNo("BookTable", bookingTable.BookingNo).ToList().Count > 0) {
                    throw new MessageException(" There is unprocessed data, Try again later ");
                }
                if (!RemoveById(bookingTable)) {
                    throw new MessageException(" There is unprocessed data, Try again later ");
                }
            }
            TableOrderStatusReq tableOrderStatusReq = new TableOrderStatusReq();
            tableOrderStatusReq.reservationId = long.Parse(cancelOrderMsgReq.reservationId);
            //如果第三方找不到订单，应该将第三方订单取消，通知到线上 
            tableOrderStatusReq.state = bookingTable == null ? 7 : 6; // 6 branch Rejected, 7 branch operator Cancel
            tableOrderStatusReq.latestDdaUpdateTime = DateUtils.ConvertDateTimeToLong(DateUtils.LocalTime);
            // A missing operator name is replaced by a fixed default.
            tableOrderStatusReq.operateBy = string.IsNullOrEmpty(cancelOrderMsgReq.operateBy) ? "branch operater" : cancelOrderMsgReq.operateBy;
            tableOrderStatusReq.merchantId = RequestContext.MerchantId;
            tableOrderStatusReq.branchId = RequestContext.BranchId;
            // Multiplying and then casting drops fractions of a cent: 12.345 becomes 1234.5 and
            // then 1234. A cent value beyond the int range makes the decimal cast throw
            // OverflowException.
            decimal refundAmountCent = cancelOrderMsgReq.refundAmount *100; //元转换为分
            tableOrderStatusReq.refundAmountCent = (int)refundAmountCent;
            return ResponseMessage.BoolMessage(BookTableService.UpdateTableOrderStatus(tableOrderStatusReq).isSuccess());
        }

        /// <summary>
        /// numberOfPeople and bookingDate are forwarded unchanged, next to the request's merchant
        /// and branch and a fixed argument of 3.
        /// </summary>
        public RespMessage<ItemListRecord<TableMealTimeSettingDTO>> QueryReserveTime(int numberOfPeople, string bookingDate)
        {
            return BookTableService.QueryReserveTime(RequestContext.MerchantId, RequestContext.BranchId, 3, numberOfPeople, bookingDate);
        }

        public RespMessage<ItemListRecord<TableAllMealTimeSettingDTO>> QueryAllReserveTime(int numberOfPeople, string bookingDate)
        {
            // Unlike QueryReserveTime, this passes no fixed argument, only the people count and
            // date.
            return BookTableService.QueryAllReserveTime(RequestContext.MerchantId, RequestContext.BranchId, numberOfPeople, bookingDate);
        }

        public RespMessage<ItemListRecord<TableTagInfoDTO>> QueryTags()
        {
            return BookTableService.QueryTags(RequestContext.MerchantId, RequestContext.BranchId);
        }
        public RespMessage<TableRefundDepositResultDTO> QueryRefundDeposit(long reservationId)
        {
            return BookTableService.QueryRefundDeposit(RequestContext.MerchantId, RequestContext.BranchId, reservationId);
        }
        public RespMessage<ItemListRecord<TableSetPictureDTO>> QueryTablePicture(string areaCode)
        {
            return BookTableService.QueryTablePicture(RequestContext.MerchantId, RequestContext.BranchId, areaCode);
        }
        /// <summary>
        /// mealTimeId and tagId are optional and forwarded as given, null included.
        /// </summary>
        public RespMessage<TableBookingInfoDTO> QueryTableBookingStatus(int numberOfPeople, string bookDate, string? mealTimeId, long? tagId)
        {
            return BookTableService.QueryTableBookingStatus(RequestContext.MerchantId, RequestContext.BranchId, numberOfPeople, bookDate, mealTimeId, tagId);
        }
        public RespMessage<TableBookingAiInfoDTO> QueryTableAiBooking(int numberOfPeople, string bookDate, string? mealTimeId, long? tagId)
        {
            return BookTableService.QueryTableAiBooking(RequestContext.MerchantId, RequestContext.BranchId, numberOfPeople, bookDate, mealTimeId, tagId);
        }

        /// <summary>
        /// Turns the request time into DateUtils' long form and asks the cloud for a pending-order
        /// summary. The first DateTime.Parse only validates: its result is discarded, but
        /// unparsable text throws FormatException there. The text must then match yyyy-MM-dd
        /// HH:mm:ss exactly, so a value with a T separator or without seconds fails in ParseExact.
        /// </summary>
        public RespMessage<OrderPendingSummaryDTO> OrderPendingSummary(string requestDateTime)
		{
            DateTime.Parse(requestDateTime);
            long ticks = DateUtils.ConvertDateTimeToLong(DateTime.ParseExact(requestDateTime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture));
            return BookTableService.OrderPendingSummary(RequestContext.MerchantId, RequestContext.BranchId, ticks);
        }
        /// <summary>
        /// The argument goes straight to the lookup by local booking number.
        /// </summary>
        public Booking GetBookingTableByBookNo(string ddaBusinessId) {    
            return BookingService.GetBookingTableByBookNo(ddaBusinessId);
        }
        /// <summary>
        /// Saves the booking keyed by its BookingNo and blocks on the returned task with .Result,
        /// so exceptions from the task arrive wrapped in AggregateException.
        /// </summary>
        public bool UpdateById(Booking booking)
        {
            return BookingService.UpdateById(booking, booking.BookingNo, null).Result;
        }
        /// <summary>
        /// Uses the same blocking wait as UpdateById. Of the callers in this class, only
        /// CancelOrder checks the returned bool.
        /// </summary>
        public bool RemoveById(Booking booking)
        {
            return BookingService.RemoveById(booking).Result;
        }    
        /// <summary>
        /// Finds the local row by the cloud reservation id stored in ThirdBusId; callers treat a
        /// null result as meaning there is no local copy.
        /// </summary>
        public Booking GetBookingTableByThirdId(string reservationId)
        {
            return BookingService.GetBookingTableByThirdId(reservationId);
        }
    }


}
