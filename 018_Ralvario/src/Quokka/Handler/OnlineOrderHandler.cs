/*
 * Serves the online order requests of the API controllers by passing each call to the injected
 * OnlineOrderFacade and wrapping its result in a response message. Listing, detail and placing
 * wrap the facade's return value as a success. Reject and cancel report the facade's completion
 * flag and message, while prepare, pick-up and delivery turn a boolean into the response. The
 * facade is the only state kept, and it must be injected before any method is called.
 */
using Ninject;
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.OnlineOrder;
using Ralvario.Quokka.Facade.Request.OnlineOrder;
using Ralvario.Quokka.Facade.Response.OnlineOrder;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Handler
{
    public class OnlineOrderHandler : IRequestHandler
    {
        /// <summary>
        /// Ninject fills this by property injection. If the handler is built without the kernel, it
        /// stays null and every method throws NullReferenceException.
        /// </summary>
        [Inject]
        public OnlineOrderFacade OnlineOrderFacade { get; set; }

        /// <summary>
        /// 分页获取在线订单
        /// </summary>
        public RespMessage<ItemListRecord<OnlineOrderBriefDTO>> OrderList(string onlineOrderId, string mealCode, int? orderMenthod, int? mealType, int processStatus, DateTime? startDate, DateTime? endDate, int? orderStatus)
        {
            // The list is always reported as a success. Nothing here catches exceptions, so one
            // thrown by the facade reaches the caller rather than becoming a failure response.
            return RespMessage<ItemListRecord<OnlineOrderBriefDTO>>.Success(OnlineOrderFacade.OrderList(onlineOrderId, mealCode, orderMenthod, mealType, processStatus, startDate, endDate, orderStatus));
        }



        /// <summary>
        /// 获取在线订单明细
        /// </summary>
        public RespMessage<Ralvario.Quokka.Facade.Dtos.OnlineOrder.OnlineOrderDetailDTO> OrderDetail(string onlineOrderId)
        {
            return RespMessage<Ralvario.Quokka.Facade.Dtos.OnlineOrder.OnlineOrderDetailDTO>.Success(OnlineOrderFacade.OrderDetail(onlineOrderId));
        }




        /// <summary>
        /// 接受订单
        /// </summary>
        public RespMessage<PlaceOrderResp> PlaceOrder(PlaceOrderReq placeOrder)
        {
            return RespMessage<PlaceOrderResp>.Success(OnlineOrderFacade.PlaceOrder(placeOrder));
        }

        /// <summary>
        /// 拒绝订单
        /// </summary>
        public ResponseMessage RejectOrder(CancelOrderReq req)
        {
            // Reject and cancel report the facade's own completion flag and message rather than a
            // plain boolean.
            var ret = OnlineOrderFacade.RejectOrder(req);
            return ResponseMessage.BoolMessage(ret.IsCompleted,ret.Message);
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        public ResponseMessage CancelOrder(CancelOrderReq req)
        {
            var ret = OnlineOrderFacade.CancelOrder(req);
            return ResponseMessage.BoolMessage(ret.IsCompleted, ret.Message);
        }

        /// <summary>
        /// 准备订单
        /// </summary>
        public ResponseMessage Prepared(PreparedOrderReq req)
        {
            // The facade's boolean becomes the response's success flag, with no message attached.
            return ResponseMessage.BoolMessage(OnlineOrderFacade.Prepared(req));
        }

        /// <summary>
        /// 客户已领取订单
        /// </summary>
        public ResponseMessage PickUp(PickUpOrderReq req)
        {
            return ResponseMessage.BoolMessage(OnlineOrderFacade.PickUp(req));
        }

        /// <summary>
        /// 配送已领取
        /// </summary>
        public ResponseMessage DeliveryOrder(DeliveryOrderReq req)
        {
            return ResponseMessage.BoolMessage(OnlineOrderFacade.DeliveryOrder(req));
        }



        /// <summary>
        /// 测试调用接口
        /// </summary>
        public ResponseMessage test()
        {
            // Runs the change-monitor pass and then the to-do pass once each, synchronously and in
            // this order.
            OnlineOrderFacade.OnlineOrderChangeMonitor();
            OnlineOrderFacade.OnlineOrderTodo();
            // Reports true whenever both passes return without throwing.
            return ResponseMessage.BoolMessage(true);
        }


    }
}
