/*
 * Anonymous table-reservation endpoints under api/bookingtable/{action}, each forwarding to a
 * BookingTableHandler resolved from the Ninject kernel. The actions only turn query-string or body
 * values into the handler's argument types. Some of those conversions have rules of their own: ids
 * sent as strings are parsed with long.Parse, and an empty tag id becomes 0. Some actions also
 * build request objects from separate query parameters.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Online.Service.Dommain.TableReservation;
using Ralvario.Quokka.Online.Service.Queries;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.Controllers
{
    [ApiController]
    [Route("api/bookingtable/[action]")]
    [AllowAnonymous]
    public class BookingTableController : AbstractController
    {
        /// <summary>
        /// Expression-bodied property, so the kernel is asked for a handler each time an action
        /// uses it.
        /// </summary>
        private BookingTableHandler bookingTableHandler => StaticUtility.Kernel.Get<BookingTableHandler>();

        [HttpGet]
        [ActionName("setting-info")]
        public RespMessage<ReservationSettingDTO> QuerySettingInfo() => bookingTableHandler.QuerySettingInfo();

        /// <summary>
        /// 查询预定订单记录 接口
        /// </summary>
        /// <param name="processType">处理状态 1已完结 2 未完结 </param>
        /// <param name="orderNo">订单编号 </param>
        /// <param name="customerName">客人姓名 </param>
        /// <param name="phone">手机号</param>
        /// <param name="tableCode">桌台号</param>
        /// <param name="source">来源</param>
        /// <param name="state">状态</param>
        /// <param name="startBookingDate">开始预约日期 YYYY-MM-DD HH24:mm:ss</param>
        /// <param name="endBookingDate">结束预约日期 YYYY-MM-DD HH24:mm:ss</param>
        /// <returns>预定订单查询响应体</returns>
        [HttpGet]
        [ActionName("order-list")]
        public RespMessage<ItemListRecord<TableOrderListDTO>> GetTableOrderList(int processType,
          string orderNo, string customerName, string phone, string tableCode,
          int? source, int? state, string startBookingDate, string endBookingDate)
        {
            // The query parameters are copied into one request object for the handler. processType
            // is a non-nullable int, so when it is absent from the query it binds as 0. source and
            // state stay null when absent.
            var req = new TableOrderListReq();
            req.processType = processType;
            req.orderNo = orderNo;
            req.phone = phone;
            req.tableCode = tableCode;
            req.source = source;
            req.state = state;
            req.startBookingDate = startBookingDate;
            req.endBookingDate = endBookingDate;
            req.customerName = customerName;
            // Result paging and filtering rest entirely with the handler, and this action adds no
            // defaults.
            return bookingTableHandler.GetTableOrderList(req);
        }

        /// <summary>
        /// 查询定金配置信息
        /// </summary>
        /// <param name="type">1-全日期类型；2-指定日期类型</param>
        /// <returns>预定订单查询响应体</returns>
        [HttpGet]
        [ActionName("deposit-setting")]
        public RespMessage<ItemListRecord<DepositSettingDTO>> QueryDepositSetting(int type)
        {
            // The type value is passed through without a range check.
            return bookingTableHandler.QueryDepositSetting(type);
        }

        /// <summary>
        /// 预定订单详情查询
        /// </summary>
        /// <param name="reservationId">预定ID</param>
        /// <returns>预定订单查询响应体</returns>
        [HttpGet]
        [ActionName("order-detail")]
        public RespMessage<TableOrderDetailDTO> GetTableOrderDetail(string reservationId)
        {
            // An empty string is always passed as the handler's second argument.
            return bookingTableHandler.GetTableOrderDetail(reservationId, "");
        }

        /// <summary>
        /// 预定下单
        /// </summary>
        /// <param name="command">请求体</param>
        /// <returns>预定订单查询响应体</returns>
        [HttpPost]
        [ActionName("place-order")]
        public RespMessage<TableOrderPlacelDTO> PushBooking([FromBody] TableBookingReq command)
        {
            // The booking body goes to the handler as bound.
            return bookingTableHandler.PushBooking(command);
        }
        /// <summary>
        /// 预定确认
        /// </summary>
        /// <param name="reservationId">订单id</param>
        /// <returns>预定确认</returns>
        [HttpGet]
        [ActionName("confirm")]
        public ResponseMessage Confirm(string reservationId)
        {
            // The id arrives as a string and is parsed here. A null or non-numeric value throws
            // before the handler is reached, for example "abc" raises FormatException.
            return bookingTableHandler.Confirm(long.Parse(reservationId));
        }

        /// <summary>
        /// 修改指定订单信息
        /// </summary>
        /// <param name="command">请求体</param>
        /// <returns>预定订单查询响应体</returns>
        [HttpPost]
        [ActionName("modify")]
        public RespMessage<TableOrderDetailDTO> UpdateTableOrderMsg([FromBody] TableUpdateOrderMsgReq command)
        {
            // The update body goes to the handler, which returns the resulting order detail.
            return bookingTableHandler.UpdateTableOrderMsg(command);
        }


        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="orderMsgReq">请求体</param>
        /// <returns></returns>

        [HttpPost]
        [ActionName("cancel")]
        public ResponseMessage CancelOrder([FromBody] TableCancelOrderMsgReq orderMsgReq)
        {
            // The cancel body goes to the handler unchanged.
            return bookingTableHandler.CancelOrder(orderMsgReq);
        }

        /// <summary>
        /// 预定时间配置
        /// </summary>
        /// <param name="numberOfPeople">就餐人数</param>
        /// <param name="bookingDate">预约日期</param>
        /// <returns>预定时间配置</returns>
        [ActionName("reserve-time-list")]
        public RespMessage<ItemListRecord<TableAllMealTimeSettingDTO>> QueryAllReserveTime(int numberOfPeople,
            string bookingDate)
        {
            // With no HTTP method attribute, this attribute route matches any verb. The date stays
            // a string for the handler to interpret.
            return bookingTableHandler.QueryAllReserveTime(numberOfPeople, bookingDate);
        }

        /// <summary>
        /// 查询桌位标签
        /// </summary>
        /// <returns>桌位标签</returns>
        [HttpGet]
        [ActionName("tags")]
        public RespMessage<ItemListRecord<TableTagInfoDTO>> QueryTags()
        {
            // Takes no parameters and simply returns the handler's tag list.
            return bookingTableHandler.QueryTags();
        }

        /// <summary>
        /// 退回定金信息
        /// </summary>
        /// <param name="reservationId">预定ID</param>
        /// <returns>退回定金信息</returns>
        [HttpGet]
        [ActionName("refund-deposit")]
        public RespMessage<TableRefundDepositResultDTO> QueryRefundDeposit(string reservationId)
        {
            // Same parse rule as Confirm: the string id must be a valid long or the request throws
            // here.
            return bookingTableHandler.QueryRefundDeposit(long.Parse(reservationId));
        }

        /// <summary>
        /// 作图图片查询
        /// </summary>
        /// <param name="areaCode">区域编码</param>
        /// <returns>返回多张作图信息</returns>
        [HttpGet]
        [ActionName("table-picture")]
        public RespMessage<ItemListRecord<TableSetPictureDTO>> QueryTablePicture(string areaCode)
        {
            // The area code is passed through as given, including null when it is absent from the
            // query.
            return bookingTableHandler.QueryTablePicture(areaCode);
        }

        /// <summary>
        /// 在台图查询
        /// </summary>
        /// <param name="numberOfPeople">就餐人数</param>
        /// <param name="mealDate">预定日期 yyyy-MM-dd</param>
        /// <param name="mealTimeId">联营时间段id</param>
        /// <param name="tagId">标签Id</param>
        /// <returns>返回桌位信息</returns>
        [HttpGet]
        [ActionName("table-booking-status")]
        public RespMessage<TableBookingInfoDTO> QueryTableBookingStatus(int numberOfPeople,
            string mealDate, string mealTimeId, string tagId)
        {
            // A missing or empty tagId becomes 0, while "12" becomes 12 and a non-numeric value
            // throws. mealTimeId stays a string.
            return bookingTableHandler.QueryTableBookingStatus(numberOfPeople, mealDate, mealTimeId,
                string.IsNullOrEmpty(tagId) ? 0 : long.Parse(tagId));

        }

        [HttpGet]
        [ActionName("table-ai-booking")]
        public RespMessage<TableBookingAiInfoDTO> QueryTableAiBooking(int numberOfPeople,
            string mealDate, string mealTimeId, string tagId)
        {
            // Same tagId conversion as QueryTableBookingStatus, passed to the AI booking query.
            return bookingTableHandler.QueryTableAiBooking(numberOfPeople, mealDate, mealTimeId,
                string.IsNullOrEmpty(tagId) ? 0 : long.Parse(tagId));

        }

        [HttpGet]
        [ActionName("test")]
        public ResponseMessage test()
        {
            // Any result of Test is discarded. The response is always a true BoolMessage unless
            // Test throws.
            bookingTableHandler.Test();
            return ResponseMessage.BoolMessage(true);
        }



    }

}
