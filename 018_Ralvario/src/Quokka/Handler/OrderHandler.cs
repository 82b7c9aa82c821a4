/*
 * Exposes order operations as request-handler methods, each delegating to one injected facade.
 * Those facades cover balancing, queries, checkout, merging, payment management, pay-outs, channel
 * and QR payments and EFTPOS. Most methods only wrap the facade result with RespMessage.Success,
 * or turn a boolean into ResponseMessage.BoolMessage. None of them maps errors itself, so
 * exceptions from the facades propagate to the caller. Balance carries real logic: it adds
 * tablet-only steps before and after balancing. Some methods also fix flag arguments or parse
 * string ids before delegating.
 */
using Ninject;
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Dtos.Order;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Report;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// 订单Handler
    /// </summary>
    public class OrderHandler : IRequestHandler
    {
        /// <summary>
        /// 结账单查询Facade
        /// </summary>
        [Inject] public BalanceFacade BalanceFacade { get; set; }

        /// <summary>
        /// 订单查询Facade
        /// </summary>
        [Inject] public OrderQueryFacade OrderQueryFacade { get; set; }

        /// <summary>
        /// 订单支付Facade
        /// </summary>
        [Inject] public CheckOutFacade CheckOutFacade { get; set; }

        /// <summary>
        /// 订单合并Facade
        /// </summary>
        [Inject] public OrderMergeFacade OrderMergeFacade { get; set; }
        
        /// <summary>
        /// 订单支付相关Facade
        /// </summary>
        [Inject] public PaymentManageFacade PaymentManageFacade { get; set; }

        /// <summary>
        /// 订单退款(PayOut)相关Facade
        /// </summary>
        [Inject] public PayOutFacade PayOutFacade { get; set; }

        /// <summary>
        /// CallXML支付
        /// </summary>
        [Inject] public ChannelPaymentFacade ChannelPaymentFacade { get; set; }

        /// <summary>
        /// Royal支付
        /// </summary>
        [Inject] public QRPaymentFacade RoyalPaymentFacade { get; set; }
        
        /// <summary>
        /// eftpos支付
        /// </summary>
        [Inject] public EFTPOSCheckOutFacade EFTPOSCheckOutFacade { get; set; }

        public RespMessage<BalanceResp> Balance(BalanceReq balanceReq)
        {
            // The machine type is derived from the product code on the current RequestContext. It
            // is read once and reused for both tablet checks.
            MachineTypeEnum machineType = MachineProductConvert.ToMachineType(RequestContext.ProductCode);

            if (machineType is MachineTypeEnum.tablet)
            {
                // On a tablet the request is replaced by the result of UpdatePeopleNum before
                // balancing. Balancing and the later flag update therefore use the returned
                // request, not the original one.
                balanceReq = BalanceFacade.UpdatePeopleNum(balanceReq);
            }

            // Runs for every machine type; only the steps around it depend on the tablet check.
            BalanceResp balanceResp = BalanceFacade.Balance(balanceReq);

            if (machineType is MachineTypeEnum.tablet)
            {
                // Runs only after Balance has returned. An exception thrown by Balance therefore
                // skips this flag update.
                BalanceFacade.UpdateExFlagStatus(balanceReq.OrderNo);
            }
            return RespMessage<BalanceResp>.Success(balanceResp);
        }

        public void ApprovePending(OCApproveReq approveReq)
        {
           // Always passes ItemPendingStatus.Waiting, so callers cannot choose a different pending
           // status through this method.
           BalanceFacade.ApprovePending(approveReq, ItemPendingStatus.Waiting);
        }

        public void SaveDraft(OCApproveReq req)
        {
            // Pure delegation; the draft is stored by BalanceFacade with no checks here.
            BalanceFacade.SaveDraft(req);
        }

        #region 订单查询

        /// <summary>
        /// 获取结账的订单
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public RespMessage<string> GetTabletOrderNo(string tableNo)
        {
            // Returns the facade result wrapped as success, even if the facade finds no order for
            // the table.
            return RespMessage<string>.Success(OrderQueryFacade.GetTabletOrderNo(tableNo));
        }
        /// <summary>
        /// 获取结账订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public RespMessage<OrderDTO> GetBalancedOrder(string orderNo)
        {
            // Delegates directly; a missing order is whatever the facade returns, wrapped as
            // success.
            return RespMessage<OrderDTO>.Success(OrderQueryFacade.GetBalancedOrder(orderNo));
        }

        /// <summary>
        /// 获取桌子结账订单
        /// </summary>
        /// <param name="tableNo"></param>
        /// <returns></returns>
        public RespMessage<OrderDTO> GetBalancedOrderByTableNo(string tableNo)
        {
            return RespMessage<OrderDTO>.Success(OrderQueryFacade.GetBalancedOrderByTableNo(tableNo));
        }

        public RespMessage<IEnumerable<OrderDTO>> GetBalancedUnpaidOrdersByTableNo(string tableNo)
        {
            // Unlike GetBalancedOrderByTableNo, this returns every balanced but unpaid order for
            // the table as a sequence.
            return RespMessage<IEnumerable<OrderDTO>>.Success(OrderQueryFacade.GetBalancedUnpaidOrdersByTableNo(
                tableNo));
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public RespMessage<OrderDTO> GetOrder(string orderNo)
        {
            // The fixed false flag is passed to OrderQueryFacade.GetOrder on every call; callers
            // cannot set it.
            return RespMessage<OrderDTO>.Success(OrderQueryFacade.GetOrder(orderNo, false));
        }

        /// <summary>
        /// 添加付款
        /// </summary>
        /// <param name="payOutDTO"></param>
        /// <returns></returns>
        public ResponseMessage AddPayOut(PayOutDTO payOutDTO)
        {
            // The facade's boolean result is turned into a ResponseMessage by BoolMessage.
            return ResponseMessage.BoolMessage(PayOutFacade.AddPayOut(payOutDTO));
        }

        /// <summary>
        /// 添加找零
        /// </summary>
        /// <param name="cashFloat"></param>
        /// <returns></returns>
        public ResponseMessage AddCashFloat(CashFloatDTO cashFloat)
        {
            // Same boolean wrapping as AddPayOut, through PayOutFacade.
            return ResponseMessage.BoolMessage(PayOutFacade.AddCashFloat(cashFloat));
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public RespMessage<OrderPanelDTO> GetOrderPanel(string orderNo)
        {
            // Passes the same fixed false flag as GetOrder.
            return RespMessage<OrderPanelDTO>.Success(OrderQueryFacade.GetOrderPanel(orderNo, false));
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public RespMessage<OrderPanelDTO> GetCancelOrderPanel(string orderNo)
        {
            // Uses a separate facade query for cancelled orders rather than a flag on
            // GetOrderPanel.
            return RespMessage<OrderPanelDTO>.Success(OrderQueryFacade.GetCancelOrderPanel(orderNo));
        }
        public RespMessage<OrderBriefHeadDTO> GetOrderBriefHead(string orderNo)
        {
            // Returns only the brief head DTO of the order.
            return RespMessage<OrderBriefHeadDTO>.Success(OrderQueryFacade.GetOrderBriefHead(orderNo));
        }
        /// <summary>
        /// 订单查询列表
        /// </summary>
        /// <param name="searchField"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<OrderSimpleHeadDTO>> SearchOrders(OrderSearchField searchField)
        {
            // Filtering is done by the facade from searchField; no validation happens here.
            return RespMessage<IEnumerable<OrderSimpleHeadDTO>>.Success(OrderQueryFacade.SearchOrders(searchField));
        }

        public RespMessage<IEnumerable<OrderSimpleHeadDTO>> GetHoldOrders()
        {
            // Takes no filter; the facade decides which orders count as held.
            return RespMessage<IEnumerable<OrderSimpleHeadDTO>>.Success(OrderQueryFacade.GetHoldOrders());
        }

        public RespMessage<IEnumerable<OrderPanelDTO>> SearchOCOrders(PendingEnum? key)
        {
            // A null key is passed through unchanged, and the facade decides how to treat it.
            return RespMessage<IEnumerable<OrderPanelDTO>>.Success(OrderQueryFacade.GetOrderList(key));
        }

        #endregion

        #region 订单支付

        public RespMessage<CheckOutResp> CheckOut(PayCommand command)
        {
            // Passes a fixed false flag to CheckOutFacade.CheckOut; callers cannot set it.
            return RespMessage<CheckOutResp>.Success(CheckOutFacade.CheckOut(command, false));
        }

        public RespMessage<CheckOutResp> SplitCheckOut(SplitPayCommand command)
        {
            // Split payments use a separate command type and facade method.
            return RespMessage<CheckOutResp>.Success(CheckOutFacade.SplitCheckOut(command));
        }

        /// <summary>
        /// EFTPOS支付
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public RespMessage<EFTPOSCheckOutResp> EFTPOSCheckout(EFTPOSPayCommandReq command)
        {
            // EFTPOS checkout goes through its own facade, not through CheckOutFacade.
            return RespMessage<EFTPOSCheckOutResp>.Success(EFTPOSCheckOutFacade.EFTPOSCheckout(command));
        }
        #endregion

        /// <summary>
        /// 订单合并
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public ResponseMessage MergeOrder(MergeOrderCommand command)
        {
            // The merge result is reduced to a boolean response.
            return ResponseMessage.BoolMessage(OrderMergeFacade.MergeOrder(command));
        }

        #region 订单支付相关

        /// <summary>
        /// 获取订单支付信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        [Obsolete("1.0.9之后可以删除，暂时兼容老版本")]
        public RespMessage<IEnumerable<OrderPaymentItemDTO>> GetOrderPayments(string orderNo)
        {
            // Returns the list of payment items, while GetOrderPayment below returns one aggregate
            // OrderPaymentDTO.
            return RespMessage<IEnumerable<OrderPaymentItemDTO>>.Success(
                PaymentManageFacade.GetOrderPayments(orderNo));
        }
        
        public RespMessage<OrderPaymentDTO> GetOrderPayment(string orderNo)
        {
            // Returns one aggregate payment DTO for the order.
            return RespMessage<OrderPaymentDTO>.Success(
                PaymentManageFacade.GetOrderPayment(orderNo));
        }

        public ResponseMessage UpdateOrderPayments(string orderNo, string idNo, UpdatePaymentReq updatePaymentReq)
        {
            // idNo is parsed with int.Parse, so a null or non-numeric id throws instead of
            // returning a false BoolMessage.
            return ResponseMessage.BoolMessage(
                PaymentManageFacade.UpdateOrderPayments(orderNo, int.Parse(idNo), updatePaymentReq));

        }

        /// <summary>
        /// 移除订单支付信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="idNo"></param>
        /// <returns></returns>
        public ResponseMessage RemoveOrderPayment(string orderNo, string idNo)
        {
            // Same int.Parse handling of idNo as UpdateOrderPayments.
            return ResponseMessage.BoolMessage(PaymentManageFacade.RemoveOrderPayment(orderNo, int.Parse(idNo)));
        }

        /// <summary>
        /// 更新订单支付为UnPaid状态
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public ResponseMessage UpdateOrderUnpaid(string orderNo)
        {
            // Marks the order unpaid by calling UpdateOrderCredit with false; no separate unpaid
            // method is called.
            return ResponseMessage.BoolMessage(PaymentManageFacade.UpdateOrderCredit(orderNo,false));
        }

        /// <summary>
        /// 获取支付后可退款单据列表
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundablePayments(string orderNo)
        {
            // Returns the facade's refundable items for the order.
            return RespMessage<IEnumerable<OrderRefundableItemDTO>>.Success(
                PaymentManageFacade.GetRefundablePayments(orderNo));
        }
       
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundableByPayments(string orderNo)
        {
            // A separate facade query from GetRefundablePayments, with the same result type.
            return RespMessage<IEnumerable<OrderRefundableItemDTO>>.Success(
                PaymentManageFacade.GetRefundableByPayments(orderNo));
        }
        
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundablePaymentsNew(string orderNo)
        {
            // Calls the New facade variant; the result type matches GetRefundablePayments.
            return RespMessage<IEnumerable<OrderRefundableItemDTO>>.Success(
                PaymentManageFacade.GetRefundablePaymentsNew(orderNo));
        }
       
        public RespMessage<IEnumerable<OrderRefundableItemDTO>> GetRefundableByPaymentsNew(string orderNo)
        {
            // The New counterpart of GetRefundableByPayments; only the facade method differs.
            return RespMessage<IEnumerable<OrderRefundableItemDTO>>.Success(
                PaymentManageFacade.GetRefundableByPaymentsNew(orderNo));
        }

        /// <summary>
        /// 订单退款
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public RespMessage<OrderRefundResp> OrderRefund(string orderNo, OrderRefundReq req)
        {
            // Both refund methods take the order number separately from the request body.
            return RespMessage<OrderRefundResp>.Success(PaymentManageFacade.OrderRefund(orderNo, req));
        }
        
        public RespMessage<OrderRefundResp> OrderRefundOthers(string orderNo, OrderRefundOthersReq req)
        {
            // Uses a separate request type and facade method from OrderRefund, but returns the
            // same response type.
            return RespMessage<OrderRefundResp>.Success(PaymentManageFacade.OrderRefundOthers(orderNo, req));
        }
        
        #endregion

        /// <summary>
        /// 订单取消
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public ResponseMessage CancelOrder(string orderNo, CancelOrderReq req)
        {
            // Cancellation goes through BalanceFacade, and its boolean result becomes the
            // response.
            return ResponseMessage.BoolMessage(BalanceFacade.CancelOrder(orderNo, req));
        }

        #region 渠道支付
		/// <summary>
        /// 渠道支付模式
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public ResponseMessage ChannelPayMode(string channel)
        {
            // The typed RespMessage is returned through the ResponseMessage return type, so
            // callers see only the base type.
            return RespMessage<QRCodePayModeEnum>.Success(ChannelPaymentFacade.ChannelPayMode(channel));
        }

        public ResponseMessage ChannelPay(Payment.Service.Commands.ChannelPayCommand channelPayCommand)
        {
            // Returns the channel payment result, typed as ResponseMessage like ChannelPayMode.
            return RespMessage<ChannelPayResp>.Success(ChannelPaymentFacade.ChannelPay(channelPayCommand));
        }
        
        /// <summary>
        /// 渠道支付
        /// </summary>
        /// <returns></returns>
        public ResponseMessage UnfinishedPayQuery(string orderNo)
        {
            // Returns a list of payment status entries for the order.
            return RespMessage<List<PaymentStatusDTO>>.Success(ChannelPaymentFacade.UnfinishedPayQuery(orderNo));
        }

        /// <summary>
        /// 支付query
        /// </summary>
        /// <returns></returns>
        public ResponseMessage CheckOutQuery(string orderNo, string orderVersion, string channel)
        {
            // Queries one payment by order number, order version and channel; all three come in as
            // strings.
            return RespMessage<PaymentStatusDTO>.Success(
                ChannelPaymentFacade.CheckOutQuery(orderNo, orderVersion, channel));
        }

        /// <summary>
        /// 取消Royal订单
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="orderVersion"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public ResponseMessage CloseRoyalPay(string orderNo, string orderVersion, string channel)
        {
            // Closing goes through QRPaymentFacade, injected as RoyalPaymentFacade, not through
            // ChannelPaymentFacade.
            return ResponseMessage.BoolMessage(RoyalPaymentFacade.CloseRoyalPay(orderNo, orderVersion, channel));
        }
        #endregion

        /// <summary>
        /// 轮询结账订单
        /// </summary>
        /// <returns></returns>
        public RespMessage<OCOrder> OrderNotify(DateTime? LastTime)
        {
            // A null LastTime is passed to the facade unchanged.
            return RespMessage<OCOrder>.Success(OrderQueryFacade.OrderNotify(LastTime));
        }

        /// <summary>
        /// 打印小票
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public ResponseMessage ManualPrintReceipt(ManualPrintReceiptCommand command)
        {
            // Printing is delegated to PaymentManageFacade, and its boolean result becomes the
            // response.
            return ResponseMessage.BoolMessage(PaymentManageFacade.ManualPrintReceipt(command));
        }
    }
}
