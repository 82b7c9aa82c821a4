using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;
using Ralvario.Quokka.Online.Service.Dommain.TableReservation;
using Ralvario.Quokka.Online.Service.Queries;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// Table booking endpoints. Every method delegates to TableOrdersFacade and returns its
    /// envelope unchanged. The injected tableReservationFacade is not used by any method here.
    /// </summary>
    public class BookingTableHandler : IRequestHandler
    {
	    [Inject]
        public TableOrdersFacade TableOrdersFacade { get; set; }
		[Inject]
		public TableReservationFacade tableReservationFacade { get; set; }

		/// <summary>
		/// Return the table order list for the specified time period and status
		/// </summary>
		public RespMessage<ItemListRecord<TableOrderListDTO>> GetTableOrderList(TableOrderListReq command)
        {
            return TableOrdersFacade.GetTableOrderList(command);
        }

        /// <summary>
        /// Return deposit settings
        /// </summary>
        public RespMessage<ItemListRecord<DepositSettingDTO>> QueryDepositSetting(int type)
        {
            return TableOrdersFacade.QueryDepositSetting(type);
        }
		/// <summary>
		/// setting info
		/// </summary>
		public RespMessage<ReservationSettingDTO> QuerySettingInfo() => TableOrdersFacade.QuerySettingInfo();

        /// <summary>
        /// Query booking order details
		/// </summary>
		/// <param name="onlineNo">预定单号 预定单号与结账单号必须传一个</param>
		/// <param name="ddaNo">结账单号 预定单号与结账单号必须传一个</param>
        public RespMessage<TableOrderDetailDTO> GetTableOrderDetail(string onlineNo, string ddaNo)
        {
            return TableOrdersFacade.GetTableOrderDetail(onlineNo, ddaNo);
        }

        /// <summary>
        /// Call menu to make an online reservation after completing the menu information
        /// </summary>
        public RespMessage<TableOrderPlacelDTO> PushBooking(TableBookingReq bookingReq)
        {
			// The facade takes a TableOrderPlaceReq, so the incoming request is copied into a
			// fresh one. Any field that copyTo does not carry over keeps its default value.
			TableOrderPlaceReq tableOrderPlaceReq = new TableOrderPlaceReq();
			bookingReq.copyTo(tableOrderPlaceReq);
			return TableOrdersFacade.PushBooking(tableOrderPlaceReq);
        }

        /// <summary>
        /// Confirm booking
        /// </summary>
        public ResponseMessage Confirm(long reservationId)
        {
			return TableOrdersFacade.Confirm(reservationId);
        }

		/// <summary>
		/// Update Table Order Msg
		/// </summary>
		public RespMessage<TableOrderDetailDTO> UpdateTableOrderMsg(TableUpdateOrderMsgReq command)
		{
			return TableOrdersFacade.UpdateTableOrderMsg(command);
		}


		/// <summary>
		/// Cancel order
		/// </summary>
		public ResponseMessage CancelOrder(TableCancelOrderMsgReq cancelOrderMsgReq)
        {
			return TableOrdersFacade.CancelOrder(cancelOrderMsgReq);
        }

        /// <summary>
        /// Query reservation time
        /// </summary>
        public RespMessage<ItemListRecord<TableMealTimeSettingDTO>> QueryReserveTime(int numberOfPeople, string bookingDate)
        {
            return TableOrdersFacade.QueryReserveTime(numberOfPeople, bookingDate);
        }


        /// <summary>
        /// Query all reservation times
        /// </summary>
        public RespMessage<ItemListRecord<TableAllMealTimeSettingDTO>> QueryAllReserveTime(int numberOfPeople, string bookingDate)
        {
            return TableOrdersFacade.QueryAllReserveTime(numberOfPeople, bookingDate);
        }


        /// <summary>
        /// Query RestaurantStaticTags list
        /// </summary>
        public RespMessage<ItemListRecord<TableTagInfoDTO>> QueryTags()
        {
            return TableOrdersFacade.QueryTags();
        }

        /// <summary>
        /// Query refund deposit
        /// </summary>
        public RespMessage<TableRefundDepositResultDTO> QueryRefundDeposit(long reservationId)
        {
            return TableOrdersFacade.QueryRefundDeposit(reservationId);
        }
		/// <summary>
		/// Query TablePicture
		/// </summary>
		public RespMessage<ItemListRecord<TableSetPictureDTO>> QueryTablePicture(string areaCode)
		{
			return TableOrdersFacade.QueryTablePicture(areaCode);
		}
		/// <summary>
		/// Query TableBookingStatus
		/// </summary>
		public RespMessage<TableBookingInfoDTO> QueryTableBookingStatus(int numberOfPeople, string bookDate, string mealTimeId, long? tagId)
		{
			return TableOrdersFacade.QueryTableBookingStatus(numberOfPeople, bookDate, mealTimeId, tagId);
		}
		/// <summary>
		/// Query AiBook
		/// </summary>
		public RespMessage<TableBookingAiInfoDTO> QueryTableAiBooking(int numberOfPeople, string bookDate, string mealTimeId, long? tagId)
		{
			return TableOrdersFacade.QueryTableAiBooking(numberOfPeople, bookDate, mealTimeId, tagId);
		}

		/// <summary>
		/// Query OrderPendingSummary
		/// </summary>
		public RespMessage<OrderPendingSummaryDTO> OrderPendingSummary(string requestDateTime)
		{
			return TableOrdersFacade.OrderPendingSummary(requestDateTime);
		}


        /// <summary>
        /// Calls GetNextBookNo and discards the result, so any side effect of generating a booking
        /// number still happens. It always reports true unless the facade throws.
        /// </summary>
        public ResponseMessage Test()
        {
			TableOrdersFacade.GetNextBookNo();
			return ResponseMessage.BoolMessage(true);
        }
    }
}
