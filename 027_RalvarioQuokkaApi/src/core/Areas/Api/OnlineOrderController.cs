/*
 * Serves online orders under api/online-order by delegating to three handlers. OnlineOrderHandler
 * covers listing, detail, placing, rejecting, cancelling, delivery, prepared and pick-up.
 * PrintHandler handles printing, and OrderHandler supplies the order panel. Each action returns
 * the handler's response object unchanged. Filters come from the query string and commands from
 * the JSON body, and the controller accepts anonymous callers.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Controllers;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.OnlineOrder;
using Ralvario.Quokka.Facade.Print;
using Ralvario.Quokka.Facade.Request.OnlineOrder;
using Ralvario.Quokka.Facade.Response.OnlineOrder;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Api.core.Areas.Api
{
    /// <summary>
    ///  线上订单 api
    /// </summary>
    [Route("api/online-order/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class OnlineOrderController : AbstractController
    {
        /// <summary>
        /// Each of the three handlers is resolved from the kernel whenever its property is read.
        /// </summary>
        OnlineOrderHandler onlineOrderHandler => StaticUtility.Kernel.Get<OnlineOrderHandler>();
        PrintHandler printHandler => StaticUtility.Kernel.Get<PrintHandler>();

        OrderHandler orderHandler => StaticUtility.Kernel.Get<OrderHandler>();

        [HttpGet]
        [ActionName("order-list")]
        public RespMessage<ItemListRecord<OnlineOrderBriefDTO>> OrderList(string onlineOrderId, string mealCode,
            int? orderMenthod, int? mealType, int processStatus, DateTime? startDate, DateTime? endDate, int? orderStatus)
        {
            // processStatus is a non-nullable int, unlike the nullable numeric and date filters,
            // and all eight values are passed in their declared order.
            return onlineOrderHandler.OrderList(onlineOrderId, mealCode, orderMenthod, mealType, processStatus,
                startDate, endDate, orderStatus);
        }

        [HttpGet]
        [ActionName("order-detail")]
        public RespMessage<OnlineOrderDetailDTO> OrderDetail(string onlineOrderId)
        {
            return onlineOrderHandler.OrderDetail(onlineOrderId);
        }

        /// <summary>
        /// 手动点击确认，给美团下单
        /// </summary>
        /// <param name="placeOrder"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("place")]
        public RespMessage<PlaceOrderResp> PlaceOrder([FromBody] PlaceOrderReq placeOrder)
        {
            // The request body is forwarded whole; building the PlaceOrderResp is left to the
            // handler.
            return onlineOrderHandler.PlaceOrder(placeOrder);
        }

        [HttpPost]
        [ActionName("order-prints")]
        public ResponseMessage OrderPrint([FromBody] OrderPrintReq orderPrintReq)
        {
            // Printing goes through PrintHandler rather than through the online order handler.
            return printHandler.OrderPrint(orderPrintReq);
        }

        [HttpPost]
        [ActionName("reject")]
        public ResponseMessage RejectOrder([FromBody] CancelOrderReq req)
        {
            // Reject and cancel take the same CancelOrderReq but call separate handler methods.
            return onlineOrderHandler.RejectOrder(req);
        }

        [HttpPost]
        [ActionName("cancel")]
        public ResponseMessage CancelOrder([FromBody] CancelOrderReq req)
        {
            return onlineOrderHandler.CancelOrder(req);
        }

        [HttpPost]
        [ActionName("delivery")]
        public ResponseMessage Delivery([FromBody] DeliveryOrderReq req)
        {
            return onlineOrderHandler.DeliveryOrder(req);
        }

        [HttpPost]
        [ActionName("prepared")]
        public ResponseMessage Prepared(PreparedOrderReq orderReq)
        {
            // There is no [FromBody] here, but ApiController infers body binding for complex
            // types. So Prepared and PickUp read JSON like the other posts.
            return onlineOrderHandler.Prepared(orderReq);
        }

        [HttpPost]
        [ActionName("pick-up")]
        public ResponseMessage PickUp(PickUpOrderReq req)
        {
            return onlineOrderHandler.PickUp(req);
        }
        [HttpGet]
        [ActionName("panel-orders")]
        public RespMessage<OrderPanelDTO> GetOrderPanel(string orderNo)
        {
            // The panel is looked up by orderNo through OrderHandler, not by the online order id
            // used by the other actions.
            return orderHandler.GetOrderPanel(orderNo);
        }
    }
}
