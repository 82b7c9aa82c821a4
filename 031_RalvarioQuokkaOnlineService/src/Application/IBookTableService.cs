namespace Ralvario.Quokka.Online.Service.Application
{
    using Ralvario.Infrastructure.Common.Entities;
    using Ralvario.Quokka.Online.Service.Dommain.OrderPendingSummary;
    using Ralvario.Quokka.Online.Service.Dommain.TableReservation;
    using Ralvario.Quokka.Online.Service.Queries;
    /// <summary>
    /// Table-booking contract: reservation orders, deposit settings, meal times, tags, table layout
    /// and booking status, each scoped by merchant and branch.
    /// </summary>
    public interface IBookTableService
    {
        /// <summary>
        /// 订位下单单据列表
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableOrderListDTO>> GetTableOrderList(TableOrderListReq command);

        /// <summary>
        /// 查询位置准备金设定表设定
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="type">1代表设置界面的数据</param>
        /// <returns></returns>
        RespMessage<ItemListRecord<DepositSettingDTO>> QueryDepositSetting(string merchantId, string branchId,
            int type);

        /// <summary>
        /// 查询订座订单左侧列表数据
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        RespMessage<ReservationSettingDTO> QuerySettingInfo(string merchantId, string branchId);

        /// <summary>
        /// 订座单详情
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="onlineNo"></param>
        /// <param name="ddaNo"></param>
        /// <returns></returns>
        RespMessage<TableOrderDetailDTO> GetTableOrderDetail(string merchantId, string branchId, string onlineNo,
            string ddaNo);

        /// <summary>
        /// 接收订座推送
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        RespMessage<TableOrderPlacelDTO> PushBooking(TableOrderPlaceReq command);

        /// <summary>
        /// 备注
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        ResponseMessage UpdateTableOrderMsg(TableOrderMsgReq command);

        /// <summary>
        /// 修改订单状态
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        ResponseMessage UpdateTableOrderStatus(TableOrderStatusReq command);

        /// <summary>
        /// 已收功能，入座列表
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableOrderReceivedListDTO>> GetReceivedList(string merchantId, string branchId);


        /// <summary>
        /// 订座模块自动接单开关为开时检查是否有未接单的订座订单
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableOrderListDTO>> GetTableAutoOrderList(string merchantId, string branchId);

        /// <summary>
        /// 获取取消的订位单
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        RespMessage<ItemListRecord<string>> GetH5CancelOrderList(string merchantId, string branchId);

        /// <summary>
        /// 查询可预订时段
        /// </summary>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableMealTimeSettingDTO>> QueryReserveTime(string merchantId, string branchId, int source, int numberOfPeople, string bookingDate);

        /// <summary>
        /// 查询全部可预订时段
        /// </summary>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableAllMealTimeSettingDTO>> QueryAllReserveTime(string merchantId, string branchId, int numberOfPeople, string bookingDate);

        /// <summary>
        /// 查询标签
        /// </summary>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableTagInfoDTO>> QueryTags(string merchantId, string branchId);

        /// <summary>
        /// 通过时段id 获取时段
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="mealTimeId"></param>
        /// <returns></returns>
        RespMessage<TableMealTimeSettingDTO> GetMealTimeById(string merchantId, string branchId, long mealTimeId);

        /// <summary>
        /// 查询预定详情剩余保留金额
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="reservationId"></param>
        /// <returns></returns>
        RespMessage<TableRefundDepositResultDTO> QueryRefundDeposit(string merchantId, string branchId, long reservationId);

        /// <summary>
        /// 查询台位图
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="areaCode"></param>
        /// <returns></returns>
        RespMessage<ItemListRecord<TableSetPictureDTO>> QueryTablePicture(string merchantId, string branchId, string areaCode);

        /// <summary>
        /// H5订桌判断可预订状态
        /// </summary>
        /// <returns></returns>
        RespMessage<TableBookingInfoDTO> QueryTableBookingStatus(string merchantId, string branchId, int numberOfPeople, string bookDate, string mealTimeId, long? tagId);


        /// <summary>
        /// H5优先智能订桌判断可预订状态
        /// </summary>
        /// <returns></returns>
        RespMessage<TableBookingAiInfoDTO> QueryTableAiBooking(string merchantId, string branchId, int numberOfPeople, string bookDate, string mealTimeId, long? tagId);

        /// <summary>
        /// 查询订单待处理摘要
        /// </summary>
        /// <returns></returns>
        RespMessage<OrderPendingSummaryDTO> OrderPendingSummary(string merchantId, string branchId,
            long requestDateTime);

        /// <summary>
        /// Accepts a booking; thirdBusId and bookingNo name the booking, and operateBy is recorded
        /// as the operator.
        /// </summary>
        bool BookingAccept(string merchantId, string branchId, long thirdBusId, string bookingNo, string operateBy);
    }
}
