/*
 * Exposes the order lifecycle as HTTP endpoints: balancing a sale into an order, looking orders up
 * by order or table number, checking out (whole, split or EFTPOS), editing and removing payments,
 * refunds, payouts, cash floats, channel payments and receipt reprints. Nearly every action hands
 * its bound arguments straight to OrderHandler and returns the handler's response unchanged. Only
 * two actions add logic of their own: Balance makes a second handler call to enrich its result,
 * and ChannelPay fills in a default sequence number before delegating. The controller keeps no
 * state between requests; the handler is fetched from the Ninject kernel whenever it is used.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.Order;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Handler;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Payment.Service.Commands;

namespace Ralvario.Quokka.Api.Controllers
{
    /// <summary>
    /// The [action] token takes each method's ActionName, so Balance answers at api/order/balance,
    /// and any method-level template is appended after it. [ApiController] binds simple parameters
    /// such as orderNo from the query string unless a route template names them. [AllowAnonymous]
    /// lets every action here run without an authenticated user.
    /// </summary>
    [Route("api/order/[action]")]
    [ApiController]
    [AllowAnonymous]
    public class OrderController : AbstractController
    {
        /// <summary>
        /// Each read of this property calls Kernel.Get, so one request can resolve the handler more
        /// than once; whether that yields the same instance depends on how OrderHandler is bound in
        /// the kernel.
        /// </summary>
        OrderHandler orderHandler => StaticUtility.Kernel.Get<OrderHandler>();

        /// <summary>
        /// 销售创建订单接口
        /// </summary>
        /// <param name="balanceReq"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("balance")]
        public RespMessage<BalanceResp> Balance([FromBody] BalanceReq balanceReq)
        {
            // Balance creates the order first and, on success, replaces the reply's data with a
            // fuller view built from the order panel of the new order number.
            RespMessage<BalanceResp> balance = orderHandler.Balance(balanceReq);
            // A null or failed result skips enrichment and goes back to the caller exactly as the
            // handler produced it.
            if (balance != null && balance.isSuccess())
            {
                // The panel is looked up by the order number that the balance step just returned,
                // so this call must come after Balance succeeds.
                RespMessage<OrderPanelDTO> respMessage = orderHandler.GetOrderPanel(balance.Data.OrderNo);
                // If the panel lookup has no data, the original BalanceResp payload is kept and
                // the response still reports success.
                if (respMessage.Data != null)
                {
                    balance.Data = BalanceResp.Map(respMessage.Data);
                }
            }
            return balance;
        }

        /// <summary>
        /// 获取桌台未支付订单编号
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("table-order-no")]
        public RespMessage<string> GetTabletOrderNo(string tableNo)
        {
            // tableNo comes from the query string, e.g. GET api/order/table-order-no?tableNo=A1.
            return orderHandler.GetTabletOrderNo(tableNo);
        }

        /// <summary>
        /// 聚个订单简要信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("balanced-orders")]
        public RespMessage<OrderDTO> GetBalancedOrder(string orderNo)
        {
            return orderHandler.GetBalancedOrder(orderNo);
        }

        /// <summary>
        /// 桌码获取未支付订单
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("table-balanced-orders")]
        public RespMessage<OrderDTO> GetBalancedOrderByTableNo(string tableNo)
        {
            return orderHandler.GetBalancedOrderByTableNo(tableNo);
        }

        /// <summary>
        /// 桌码 获取订单列表(目前用于扫码点餐自助关桌)
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("table-balanced-order-list")]
        public RespMessage<IEnumerable<OrderDTO> > GetBalancedUnpaidOrdersByTableNo(string tableNo)
        {
            // Unlike table-balanced-orders, which yields a single OrderDTO, this returns every
            // matching order for the table as a sequence.
            return orderHandler.GetBalancedUnpaidOrdersByTableNo(tableNo);
        }

        /// <summary>
        /// 获取订单简要信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("orders")]
        public RespMessage<OrderDTO> GetOrder(string orderNo)
        {
            return orderHandler.GetOrder(orderNo);
        }

        /// <summary>
        /// 获取订单完整详情
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("panel-orders")]
        public RespMessage<OrderPanelDTO> GetOrderPanel(string orderNo)
        {
            return orderHandler.GetOrderPanel(orderNo);
        }

        /// <summary>
        /// 获取订单完整详情(取消)默认只返回取消订单明细
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("cancel-panel-orders")]
        public RespMessage<OrderPanelDTO> GetCancelOrderPanel(string orderNo)
        {
            return orderHandler.GetCancelOrderPanel(orderNo);
        }

        /// <summary>
        /// 获取订单 抬头，折扣等
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("order-brief-head")]
        public RespMessage<OrderBriefHeadDTO> GetOrderBriefHead(string orderNo)
        {
            return orderHandler.GetOrderBriefHead(orderNo);
        }

        /// <summary>
        /// 查找订单简要信息列表
        /// </summary>
        /// <param name="searchField"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("list-orders")]
        public RespMessage<IEnumerable<OrderSimpleHeadDTO>> SearchOrders([FromBody] OrderSearchField searchField)
        {
            return orderHandler.SearchOrders(searchField);
        }

        /// <summary>
        /// 获取挂单列表
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [ActionName("hold-orders")]
        public RespMessage<IEnumerable<OrderSimpleHeadDTO>> GetHoldOrders()
        {
            return orderHandler.GetHoldOrders();
        }

        /// <summary>
        /// 订单结账
        /// </summary>
        /// <param name="command">结账数据</param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("checkout")]
        public RespMessage<CheckOutResp> CheckOut([FromBody] PayCommand command)
        {
            // The PayCommand body is forwarded without any checks in this layer; amounts and order
            // state are the handler's concern.
            return orderHandler.CheckOut(command);
        }

        /// <summary>
        /// 订单分单支付
        /// </summary>
        /// <param name="command">分单数据</param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("split-checkout")]
        public RespMessage<CheckOutResp> SplitCheckOut([FromBody] SplitPayCommand command)
        {
            // Split checkout takes its own command type but produces the same CheckOutResp shape
            // as a normal checkout.
            return orderHandler.SplitCheckOut(command);
        }

        /// <summary>
        /// Pos机支付结账
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("eftpos-checkout")]
        public RespMessage<EFTPOSCheckOutResp> EFTPosCheckOut([FromBody] EFTPOSPayCommandReq command)
        {
            return orderHandler.EFTPOSCheckout(command);
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpDelete]
        [ActionName("cancel-order")]
        public ResponseMessage CancelOrder(string orderNo, [FromBody] CancelOrderReq req)
        {
            // This DELETE takes orderNo from the query string and the cancellation details from
            // the request body.
            return orderHandler.CancelOrder(orderNo, req);
        }

        /// <summary>
        /// 合并订单
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("merge-orders")]
        public ResponseMessage MergeOrder([FromBody] MergeOrderCommand command)
        {
            return orderHandler.MergeOrder(command);
        }
        /// <summary>
        /// 获取订单支付详情,可能会有多个支付记录，默认取排序第一个
        /// </summary>
        /// <param name="orderNo"></param> 
        /// <returns></returns>
        [HttpGet("{orderNo}")]
        [ActionName("order-payments")]
        [Obsolete("1.0.9之后可以删除，暂时兼容老版本")]
        public RespMessage<IEnumerable<OrderPaymentItemDTO>> GetOrderPayments(string orderNo)
        {
            // The template is appended to the action route, giving GET
            // api/order/order-payments/{orderNo}; the PUT and DELETE below reuse the same
            // ActionName and are told apart by HTTP verb and their longer templates.
            return orderHandler.GetOrderPayments(orderNo);
        }

        /// <summary>
        /// 获取订单支付详情
        /// </summary>
        /// <param name="orderNo"></param> 
        /// <returns></returns>
        [HttpGet("{orderNo}")]
        [ActionName("order-payment")]
        public RespMessage<OrderPaymentDTO> GetOrderPayment(string orderNo)
        {
            return orderHandler.GetOrderPayment(orderNo);
        }


        /// <summary>
        /// 修改订单支付
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="idNo"></param>
        /// <param name="updatePaymentReq"></param>
        /// <returns></returns>
        [HttpPut("{orderNo}/{idNo}")]
        [ActionName("order-payments")]
        public ResponseMessage UpdateOrderPayments(string orderNo, string idNo, [FromBody] UpdatePaymentReq updatePaymentReq)
        {
            // Resolves to PUT api/order/order-payments/{orderNo}/{idNo}, where idNo picks out one
            // payment record within the order.
            return orderHandler.UpdateOrderPayments(orderNo, idNo, updatePaymentReq);
        }

        /// <summary>
        /// 删除订单支付
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="idNo"></param>
        /// <returns></returns>
        [HttpDelete("{orderNo}/{idNo}")]
        [ActionName("order-payments")]
        public ResponseMessage RemoveOrderPayment(string orderNo, string idNo)
        {
            return orderHandler.RemoveOrderPayment(orderNo, idNo);
        }

        /// <summary>
        /// 将订单撤单（部分，整单）
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <returns></returns>
        [HttpPost("{orderNo}")]
        [ActionName("uppaid-orders")]
        public ResponseMessage UpdateOrderUnpaid(string orderNo)
        {
            // Routed as POST api/order/uppaid-orders/{orderNo}, with the order number taken from
            // the path.
            return orderHandler.UpdateOrderUnpaid(orderNo);
        }


        /// <summary>
        /// 退款查询订单可以退款项目，不按照支付退款的方式，将用户点的菜明细加上其他明细分摊至每个菜的金额上可退款
        /// </summary>        
        /// <returns></returns>
        [HttpGet("{orderNo}")]
        [ActionName("order/refundable/payments")]
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundablePayments(string orderNo)
        {
            // This action and the one below take the same input and return the same item type, but
            // the handler is asked for different allocations: one spreads refundable amounts
            // across dishes, the other groups them by individual payment.
            return orderHandler.GetRefundablePayments(orderNo);
        }

        /// <summary>
        /// 按照每次支付退款的方式，按照每次支付的情况展示可退款项目
        /// </summary>        
        /// <returns></returns>
        [HttpGet("{orderNo}")]
        [ActionName("order/refundable/byPayments")]
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundableByPayments(string orderNo)
        {
            return orderHandler.GetRefundableByPayments(orderNo);
        }


        [HttpGet("{orderNo}")]
        [ActionName("order/refundable/payments-new")]
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundablePaymentsNew(string orderNo)
        {
            // The "-new" endpoints call separate handler methods while keeping the same response
            // shape as the two endpoints above.
            return orderHandler.GetRefundablePaymentsNew(orderNo);
        }

        [HttpGet("{orderNo}")]
        [ActionName("order/refundable/byPayments-new")]
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundableByPaymentsNew(string orderNo)
        {
            return orderHandler.GetRefundableByPaymentsNew(orderNo);
        }

        /// <summary>
        /// 订单退款
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost("refund/{orderNo}")]
        [ActionName("order-refund")]
        public RespMessage<OrderRefundResp> OrderRefund(string orderNo, [FromBody] OrderRefundReq req)
        {
            // OrderRefund and OrderRefundOthers share the ActionName "order-refund" and differ
            // only in their templates, e.g. POST api/order/order-refund/refund/{orderNo} versus
            // api/order/order-refund/refundOthers/{orderNo}.
            return orderHandler.OrderRefund(orderNo, req);
        }

        /// <summary>
        /// 退款其他ITEM
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost("refundOthers/{orderNo}")]
        [ActionName("order-refund")]
        public RespMessage<OrderRefundResp> OrderRefundOthers(string orderNo, [FromBody] OrderRefundOthersReq req)
        {
            return orderHandler.OrderRefundOthers(orderNo, req);
        }

        /// <summary>
        /// 新增一笔PayOut
        /// </summary>
        /// <param name="payOutDTO"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("payouts")]
        public ResponseMessage AddPayOut([FromBody] PayOutDTO payOutDTO)
        {
            // The payout record arrives whole in the body and is passed through as it is.
            return orderHandler.AddPayOut(payOutDTO);
        }

        /// <summary>
        /// 新增现金提出
        /// </summary>
        /// <param name="cashFloat"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("cashfloat")]
        public ResponseMessage AddCashFloat([FromBody] CashFloatDTO cashFloat)
        {
            return orderHandler.AddCashFloat(cashFloat);
        }

        /// <summary>
        /// 获取支付方式参数
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("channel-mode")]
        public ResponseMessage ChannelPayMode(string channel)
        {
            // The channel name comes from the query string and is forwarded unchanged.
            return orderHandler.ChannelPayMode(channel);
        }

        /// <summary>
        /// 各支付方式支付
        /// </summary>
        /// <param name="channelPayCommand"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("channel-pay")]
        public ResponseMessage ChannelPay([FromBody] ChannelPayCommand channelPayCommand)
        {
            // When Seq is omitted from the JSON body it binds as 0, so 0 is treated as a first
            // attempt: a request without Seq reaches the handler with Seq = 1, while an explicit 2
            // passes through unchanged.
            if (channelPayCommand.Seq == 0)
                channelPayCommand.Seq = 1;
            return orderHandler.ChannelPay(channelPayCommand);
        }

        /// <summary>
        /// 支付结果查询
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="orderVersion"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        [HttpGet]
        [ActionName("checkout-query")]
        public ResponseMessage CheckOutQuery(string orderNo, string orderVersion, string channel)
        {
            // orderNo, orderVersion and channel all come from the query string as strings, and
            // each is forwarded without parsing.
            return orderHandler.CheckOutQuery(orderNo, orderVersion, channel);
        }

        /// <summary>
        /// 查询是否已经下单了未支付的royalpay
        /// </summary>
        ///<param name="orderNo">订单号</param>
        [HttpGet]
        [ActionName("unfinish-pay-query")]
        public ResponseMessage UnfinishedPayQuery(string orderNo)
        {
            return orderHandler.UnfinishedPayQuery(orderNo);
        }

        /// <summary>
        /// 取消支付
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="orderVersion"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        [HttpDelete]
        [ActionName("cancel-channel-pay")]
        public ResponseMessage CancelChannelPay(string orderNo, string orderVersion, string channel)
        {
            // This endpoint delegates to the same CloseRoyalPay handler call as close-royalpay
            // below, so both routes do the same thing for the same arguments.
            return orderHandler.CloseRoyalPay(orderNo, orderVersion, channel);
        }

        /// <summary>
        /// 关闭royalPay
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="orderVersion"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        [HttpDelete]
        [ActionName("close-royalpay")]
        public ResponseMessage CloseRoyalPay(string orderNo, string orderVersion, string channel)
        {
            return orderHandler.CloseRoyalPay(orderNo, orderVersion, channel);
        }

        /// <summary>
        /// 手动打印某个订单小票
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [HttpPost]
        [ActionName("manualPrintReceipt")]
        public ResponseMessage ManualPrintReceipt([FromBody] ManualPrintReceiptCommand command)
        {
            // The whole ManualPrintReceipt command is taken from the body and forwarded as
            // received.
            return orderHandler.ManualPrintReceipt(command);
        }
    }
}
