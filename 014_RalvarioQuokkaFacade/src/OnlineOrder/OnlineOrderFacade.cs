/*
 * Bridges the cloud online-ordering service and the local point-of-sale order store. Request
 * methods list, show, accept, reject, cancel and advance online orders. Repeating methods do the
 * background work: auto-accept pending orders, sync online payments and refunds, push local order
 * changes and table use to the cloud, and hold stock for orders not yet accepted. Most paths fetch
 * the cloud order detail first and find the local order through the receiver mapping from online
 * order id to local order number. OnlineOrderTodo and SyncOnlineOrderStock share one lock, and
 * RejectOrder returns the stock that SyncOnlineOrderStock took.
 */
using Newtonsoft.Json;
using Ninject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.DataModel.Data;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.Order;
using Ralvario.Quokka.Facade.Payment;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Dtos.OnlineOrder;
using Ralvario.Quokka.Facade.Request.OnlineOrder;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Facade.Response.OnlineOrder;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder.Enums;
using Ralvario.Quokka.Online.Service.Queries.OnlineOrder;
using Ralvario.Quokka.DataSync.Service.Domain.Entity;
using System.Data.Common;
using Ralvario.Quokka.Facade.General;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Facade.OnlineOrder
{
    /// <summary>
    /// Holds no state of its own apart from the properties that Ninject fills through [Inject].
    /// Every method works through those services, so an instance must come from the kernel, or have
    /// each property it uses set, before any call.
    /// </summary>
    public class OnlineOrderFacade
    {
        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }
        /// <summary>
        /// Used by PlaceOrder, OnlineOrderPaymentSync and OnlineRefundReceive to find unpaid table
        /// and team orders, load orders by number or online id, and run the online checkout.
        /// </summary>
        [Inject]
        public IOrderService OrderServce { get; set; }
        [Inject]
        public OrderQueryFacade OrderQueryFacade { get; set; }
        [Inject]
        public ITableSetRepository TableSetRepository { get; set; }
        /// <summary>
        /// Performs the local order creation, update and voiding that PlaceOrder, RejectOrder and
        /// CancelOrder delegate to.
        /// </summary>
        [Inject]
        public BalanceFacade BalanceFacade { get; set; }
        /// <summary>
        /// 订单列表
        /// </summary>
        public ItemListRecord<OnlineOrderBriefDTO> OrderList(string onlineOrderId, string mealCode, int? orderMenthod, int? mealType,
            int? processStatus, DateTime? startDate, DateTime? endDate, int? orderStatus)
        {
            // Filtering happens on the cloud side and the arguments pass through as given. Note
            // that orderStatus moves ahead of the date range in this call's argument order.
            var cloudRes = OnlineOrderService.ListOnlineOrder(onlineOrderId, mealCode, orderMenthod,
                mealType, processStatus, orderStatus,
                startDate, endDate);

            // A failed cloud response becomes a MessageException carrying the cloud's message
            // text, so callers never receive a partial list.
            if (!cloudRes.isSuccess())
            {
                throw new MessageException(cloudRes.Message);
            }
            // Converts the cloud records into the brief DTO list returned to the caller.
            return OnlineOrderBriefDTO.copyTo(cloudRes.Data);
        }
        /// <summary>
        /// Used by RejectOrder, CancelOrder, the three status-change methods and the change monitor
        /// to load local order heads.
        /// </summary>
        [Inject]
        public IOrderService OrderService { get; set; }
        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }
        /// <summary>
        /// Client for the cloud side. Every public method here calls at least one of its
        /// operations.
        /// </summary>
        [Inject]
        public IOnlineOrderService OnlineOrderService { get; set; }
        [Inject]
        public IRecvAcctService RecvAcctService { get; set; }
        [Inject]
        public ISyncChangeDataTableService SyncChangeDataTableService { get; set; }
        [Inject]
        public ISyncBusDataTableService SyncBusDataTableService { get; set; }
        /// <summary>
        /// Holds the mapping from a cloud order serial (OnlineOrderId) to the local order number.
        /// PlaceOrder and the sync loops use it to tell whether an online order was already taken
        /// and which local order it became.
        /// </summary>
        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService { get; set; }
        [Inject]
        public IProfileService ProfileService { get; set; }
        [Inject]
        public ISysParameterRepository SysParameterRepository { get; set; }
        [Inject]
        public PaymentManageFacade PaymentManageFacade { get; set; }
        [Inject]
        public IChargeScopeService ChargeScopeService { get; set; }
        [Inject]
        public IMenuItemRepository MenuItemRepository { get; set; }
        [Inject]
        public Ralvario.Quokka.Product.Service.Application.IMenuItemService MenuItemService { get; set; }
        /// <summary>
        /// Records, per online order, the cloud order version whose items were already deducted
        /// from stock. SyncOnlineOrderStock writes these records, and RejectOrder only restores
        /// stock when one exists.
        /// </summary>
        [Inject]
        public IOnlineStockSyncRecordRepository OnlineStockSyncRecordRepository { get; set; }
        /// <summary>
        /// 在线订单详情
        /// </summary>
        public OnlineOrderDetailDTO OrderDetail(string onlineOrderId)
        {
            // Queries the cloud for the full order. Nothing is read from the local database here.
            var cloudRes = OnlineOrderService.OrderDetail(onlineOrderId);

            // The whole response is logged before the success check, so failed lookups also leave
            // their payload in the log.
            LogHelper.Info("ReceiveOrderInfoDTO :" + JsonConvert.SerializeObject(cloudRes));

            if (!cloudRes.isSuccess())
            {
                throw new MessageException(cloudRes.Message);
            }
            
            // The header and the product list are mapped in two steps. The mapped product list
            // then replaces whatever the header mapping left in ProductList.
            OnlineOrderDetailDTO orderInfo = EntityUtils.Mapper<ReceiveOrderInfoDTO, OnlineOrderDetailDTO>(cloudRes.Data);
            var orderList = EntityUtils.MapperList<ReceiveOrderItemDTO, OnlineOrderItemDTO>(cloudRes.Data.ProductList);
            orderInfo.ProductList = orderList.ToList();


            //订单id
            orderInfo.OnlineOrderId = cloudRes.Data.OrderSn;
            // The cloud's own OrderId is kept apart from the serial. The status-change methods
            // send this id back to the cloud as orderId.
            orderInfo.CloudOrderId = cloudRes.Data.OrderId;

            // The cloud enums are exposed as plain ints on the DTO.
            orderInfo.DeliveryMethod = (int)cloudRes.Data.DeliveryMethod;
            orderInfo.PaymentMethod = (int)cloudRes.Data.PaymentMethod;


            orderInfo.DollarDiscount = orderInfo.DollarDiscount;
            // The voucher discount comes straight from the cloud's VoucherAmount rather than from
            // the mapped DTO.
            orderInfo.VoucherDiscount = cloudRes.Data.VoucherAmount;


            if (!cloudRes.Data.PaidFlag) // 货到付款，在线没有支付
            {
                // Example: a cash-on-delivery order totalling 20.00 with PaidFlag false reports
                // PayAmount 0, whatever other amounts the DTO carries.
                orderInfo.PayAmount = 0;
            }
            else
            {
                // For a paid order, the amount shown as paid is the online paid amount that was
                // already mapped onto the DTO.
                orderInfo.PayAmount = orderInfo.OnlineOtherPaidAmount; // 服务端给过来的应该是扣除付款优惠后的扣减
            }
           

            
            return orderInfo;
        }
        /// <summary>
        /// 接单
        /// </summary>
        public PlaceOrderResp PlaceOrder(PlaceOrderReq placeOrder)
        {
            // The null-conditional operator lets this log line run before the null check without
            // throwing on a null request.
            LogHelper.Info("begin place order:" + placeOrder?.OnlineOrderId);
            if (placeOrder == null)
            {
                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_REQUEST_NOT_NULL, "Request");
            }
            if (string.IsNullOrEmpty(placeOrder.OnlineOrderId))
            {
                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_ONLINE_ORDERNO_NOTEXIST, "");
            }
            // The lock is keyed by the online order id. A second concurrent call for the same id
            // is rejected with a duplicate error instead of waiting. The lock is taken outside the
            // try, so the finally release only runs for a caller that actually acquired it.
            if (!SimpleSyncLocker.Lock(placeOrder.OnlineOrderId))
            {
                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_DUPLICATE, "");
            }
            try
            {

                // Any failure from here on, including the message exceptions thrown below, goes
                // through the catch, which logs it and rethrows it as a MessageException. The
                // finally block releases the lock on every path.
                var orderDtoResp = OnlineOrderService.OrderDetail(placeOrder.OnlineOrderId);

                if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
                {
                    LogHelper.Info("place order fail, query cloud order null:" + placeOrder.OnlineOrderId);
                    // A missing cloud order is reported with the order-exist message code and
                    // logged with the serial.
                    throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_EXIST, "");
                }
                var dto = orderDtoResp.Data;


                //1、检查订单是否已经存在

                OnlineOrderReceiver onlineOrderReceiver = OnlineOrderReceiverService.SelectOnlineOrderByOnlineOrderId(dto.OrderSn);


                // order is an existing local order to reuse or update. todineInOrder is an open
                // order, already on the table, that the online items should be added onto. Both
                // start null, which means Balance builds a fresh order.
                OrderHead order = null;
                OrderHead todineInOrder = null;
                // Retrieve the current profile and determine the order beigin time from previous day.
                ProfileRoot profile = ProfileService.GetProfileRootCache();
                DateTime beginTime = profile.BranchInfo.BeginTime;
                DateTime endTime = profile.BranchInfo.EndTime;
                // Only unpaid orders opened since the start of the current business day count as
                // open orders on a table.
                DateTime latestOrderBeginTime = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

                // foundDeletableOrder is set when the table's latest unpaid order already belongs
                // to a different online order. In that case the new online order must not be
                // merged into it.
                var foundDeletableOrder = false;
                // Looks up the latest unpaid order on the table named in the cloud order. It is
                // found before the receiver check because both branches below depend on it.
                var prepareToDineInOrder =
                    OrderServce.GetUnpaidLasteastOrderNo(dto.TableNo, latestOrderBeginTime, true);
                if (prepareToDineInOrder != null)
                {
                    var orderForReceiver =
                        OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(prepareToDineInOrder.OrderNo);

                    // If the table's open order maps to this same serial, or to no online order at
                    // all, the flag stays false and the order remains a merge candidate.
                    if (orderForReceiver != null && orderForReceiver.OnlineOrderId != dto.OrderSn)
                    {
                        //this means we have found an deletable order which should beched out for for new order being take
                        foundDeletableOrder = true;
                    }
                }


                //根据在线订单号，查询系统中是否已经存在在线订单？
                if (onlineOrderReceiver != null)
                {
                    //订单已经存在
                    order = OrderServce.GetOrderByOrderNo(onlineOrderReceiver.OrderNo);
                }
                else
                {
                    //查找除在线点餐外的其他点餐系统是否存在有未结的订单
                    if (dto.MealType == (int)MealTypeEnum.DINEIN
                        && !string.IsNullOrEmpty(dto.TableNo)
                        && !dto.PaidFlag
                        && !dto.dineInPriorityCheckout
                        && !foundDeletableOrder
                        && prepareToDineInOrder != null
                        )
                    {
                        // Example: an unpaid dine-in order for a table that has an open order from
                        // another channel, with no priority checkout, gets its items added onto
                        // that open order.
                        todineInOrder = prepareToDineInOrder;
                    }
                }
                // Team lookup only runs when no local order was found for this serial and the
                // online order is unpaid and not a priority checkout. For an order already
                // received, order is set and this block is skipped.
                if (!string.IsNullOrEmpty(dto.TableNo) && order == null
                    && !dto.PaidFlag && !dto.dineInPriorityCheckout)
                {
                    // onlinedByOthers marks a team order that already belongs to another online
                    // order. Such an order is left in order instead of being used as the merge
                    // target.
                    bool onlinedByOthers = false;
                    //如果台号存在，需要查询其属于哪个台帮
                    //如果存在台帮，使用台帮里面最近一张未结账的订单进行加菜订单或者预制订单
                    TableSet tabSet = TableSetRepository.GetTableSetByTableNo(dto.TableNo);
                    // A table number that doesn't exist locally aborts the accept. The catch turns
                    // this into a MessageException with the text "Table not exist".
                    if (tabSet == null)
                    {

                        throw new Exception("Table not exist");
                    }
                    if (!string.IsNullOrEmpty(tabSet.TeamNo))
                    {
                        //存在台帮，查询台帮里最近一张未结账的订单
                        OrderHead orderHeadObj = OrderServce.GetUpaidLasteastOrdersByTeamNo(latestOrderBeginTime, tabSet.TeamNo, true);
                        // For a team of tables, the newest unpaid team order since the
                        // business-day start becomes the candidate, and it overrides the
                        // single-table choice made above.
                        if (orderHeadObj != null)
                        {
                            order = orderHeadObj;
                            var orderForReceiver = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(orderHeadObj.OrderNo);
                            // A team order owned by a different online serial is marked taken by
                            // others.
                            if (orderForReceiver != null && orderForReceiver.OnlineOrderId != dto.OrderSn)
                            {
                                onlinedByOthers = true;
                            }
                        }
                        // A free team order becomes the merge target, and order is cleared so
                        // Balance adds onto it rather than treating it as the existing order.
                        if (!onlinedByOthers && orderHeadObj != null)
                        {
                            todineInOrder = orderHeadObj;
                            order = null;
                        }
                    }

                }

                // A cloud order that names an invoice number but matches no local order is
                // refused.
                if (!string.IsNullOrEmpty(dto.InvoiceNo) && order == null)
                {
                    throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_INVOICE_NO_EXIST, "");
                }
                if (onlineOrderReceiver != null)
                {

                    // Runs only for an order already received. When the cloud version and the
                    // local order agree, the items are re-approved on the cloud and the existing
                    // order number is returned without calling Balance again.
                    if (OrderVersionResolver.OnlineVersionCompare(order, dto.OrderVersion))
                    {
                        // The approve call maps each cloud item id to the local item IDNo. It is
                        // sent again so the cloud holds the local ids even on a repeated accept.
                        var approveRes = OnlineOrderService.ApproveItems(onlineOrderReceiver.OrderNo,
                                    placeOrder.OnlineOrderId, GetApproveItemIds(onlineOrderReceiver.OrderNo, orderDtoResp), placeOrder.OperatedBy,
                                    order.TeamTables);
                        if (!approveRes.isSuccess())
                        {
                            throw new Exception("Cloud Update Items Exception");
                        }
                        return new PlaceOrderResp()
                        {
                            OrderNo = onlineOrderReceiver.OrderNo,
                            OnlineOrderId = placeOrder.OnlineOrderId
                        };
                    }
                    // When the versions differ, the local order number is written into the DTO as
                    // InvoiceNo, and the Balance call below updates that order instead of creating
                    // a new one.
                    dto.InvoiceNo = onlineOrderReceiver.OrderNo;

                }
                if (!string.IsNullOrEmpty(dto.TableNo))
                {
                    // The table is checked again here because paid orders, priority checkouts and
                    // already received orders skip the earlier lookup.
                    TableSet tsId = TableSetRepository.GetTableSetByTableNo(dto.TableNo);
                    if (tsId == null)
                    {

                        throw new Exception("Table not exist");
                    }
                }
                if (!string.IsNullOrEmpty(dto.TableNo) && dto.PaidFlag && dto.MealType == (int)MealTypeEnum.DINEIN)
                {//precheckout order.Only dine in order allowed. 
                    // Example: table "T5" is sent to Balance as "T5#".
                    dto.TableNo = dto.TableNo + "#";
                }

                var sysParams = SysParameterRepository.ListByParamType(SysParamTypeEnum.POS);
                var isHoldOrderAllowed = false;
                // Hold is only possible when the global HOLD_ENABLED parameter is exactly the
                // string "true". The per-meal-type switch then decides. A meal type outside the
                // four checked leaves hold disabled.
                if (sysParams.Any(x => x.ParamCode == "HOLD_ENABLED" && x.ParamValue == "true"))
                {
                    // Each check compares the parameter value as text, so any value other than
                    // lowercase "true" counts as off.
                    if (dto.MealType == (int)MealTypeEnum.DINEIN)
                    {
                        isHoldOrderAllowed = sysParams.Any(x => x.ParamCode == "DINE_IN_HOLD_ENABLED" && x.ParamValue =="true");
                    }

                    if (dto.MealType == (int)MealTypeEnum.TAKEAWAY)
                    {
                        isHoldOrderAllowed = sysParams.Any(x => x.ParamCode == "TAKE_AWAY_HOLD_ENABLED" && x.ParamValue == "true");
                    }

                    if (dto.MealType == (int)MealTypeEnum.PICKUP)
                    {
                        isHoldOrderAllowed = sysParams.Any(x => x.ParamCode == "PICK_UP_HOLD_ENABLED" && x.ParamValue == "true");
                    }
                    if (dto.MealType == (int)MealTypeEnum.DELIVERY)
                    {
                        isHoldOrderAllowed = sysParams.Any(x => x.ParamCode == "DELIVERY_HOLD_ENABLED" && x.ParamValue == "true");
                    }
                }
                // Service charge, other charge and charge scopes are read from the cached branch
                // profile and ChargeScopeService, so fees follow the current branch settings at
                // accept time.
                FeeChargeCalculatePolicy calculatePolicy = new FeeChargeCalculatePolicy();
                calculatePolicy.CalculateOtherChargeKind = profile.BranchInfo.CalculateOtherChargeKind;
                calculatePolicy.CalculateOtherCharge = profile.BranchInfo.OtherCharge;
                calculatePolicy.CalculateServiceCharge = profile.BranchInfo.AutoSurcharge;
                calculatePolicy.ChargeScopes = ChargeScopeService.ListAll(false);
                var balanceReq = new BalanceReq();
                // All the choices made above go into one request: the cloud DTO, the merge target,
                // the hold flag, the fee policy and any existing order.
                balanceReq.SetBalanceReq(dto, todineInOrder, isHoldOrderAllowed, calculatePolicy, order);
                if (onlineOrderReceiver != null)
                {
                    // For an order already received, the existing serial is carried into the
                    // request so Balance works on that same online order.
                    balanceReq.OnlineOrderId = onlineOrderReceiver.OnlineOrderId;
                }
                // Balance creates or updates the local order and returns its order number and team
                // tables, which the cloud approve call below needs.
                var orderResp = BalanceFacade.Balance(balanceReq);


                //2、调用云端接口更新明细的系统ids
                var res = OnlineOrderService.ApproveItems(orderResp.OrderNo, placeOrder.OnlineOrderId,
                    GetApproveItemIds(orderResp.OrderNo, orderDtoResp), placeOrder.OperatedBy,
                    orderResp.TeamTables);
                // Logged before the approve result is checked, so this line appears even when the
                // cloud step then fails.
                LogHelper.Info("接单成功lorderNo:" + orderResp.OrderNo);



                // A failed approve is raised as an exception, which the catch rewraps, and is
                // never returned as a normal response.
                if (!res.isSuccess())
                {
                    throw new Exception("Cloud Update Items Exception");
                }

                return new PlaceOrderResp
                {
                    OrderNo = orderResp.OrderNo,
                    OnlineOrderId = placeOrder.OnlineOrderId
                };
            }
            catch (Exception e)
            {

                LogHelper.Error(e);
                // Only the message text survives. Any message code from the original exception is
                // replaced by a plain MessageException built from the text.
                throw new MessageException(e.Message);
            }
            finally
            {
                // Releasing in finally keeps the per-order lock from staying held after a failure,
                // so a later retry for the same serial can proceed.
                SimpleSyncLocker.Release(placeOrder.OnlineOrderId);
            }


        }
        /// <summary>
        /// 拼装订单item的ids
        /// </summary>
        private List<OnlineOrderApproveItemReq> GetApproveItemIds(string orderNo, RespMessage<ReceiveOrderInfoDTO> orderDtoResp)
        {
            // Collects the cloud item ids from the order detail. The local items of orderNo that
            // carry these online ids are then paired with their local IDNo for the cloud approve
            // call.
            var ids = orderDtoResp.Data.ProductList.Select(n => n.ItemId).ToArray();
            // 执行查询，拿到相关订单数据
            string itemIds = "'" + string.Join("','", ids) + "'";
            LogHelper.Info("接单成功ItemIds:" + itemIds + ",orderNo:" + orderNo);
            // Only items that exist locally under this order number and match a cloud id appear in
            // the result. Cloud items without a local counterpart are dropped.
            return OrderItemRepository.ListOnlieOrderItem(orderNo, itemIds)
                .Select(n => new OnlineOrderApproveItemReq()
                {
                    onlineItemId = n.OnlineItemId,
                    idNum = n.IDNo
                }).ToList();
        }

        /// <summary>
        /// 拒单
        /// </summary>
        public CancelOrderResp RejectOrder(CancelOrderReq req)
        {
            // The cloud rejection happens first. Local changes are made only after the cloud
            // accepts it.
            var result = new CancelOrderResp();
            var resp = OnlineOrderService.RejectOrder(req.OnlineOrderId, req.Reason, req.OperatedBy);
            if (!resp.isSuccess())
            {
                result.IsCompleted = false;
                // On cloud failure nothing local is touched, and the caller gets the cloud message
                // with IsCompleted false.
                result.Message = resp.Message;
            }
            else
            {
                OrderHead ohd = OrderService.OrderHeadByOnlineOrderId(req.OnlineOrderId);
                if (ohd != null)
                {
                    // The response from voiding the local order replaces result, and IsCompleted
                    // is then forced to true below.
                    result = BalanceFacade.VoidAllOrderItem(ohd.OrderNo);
                }
                // Stock restoration is best effort. Any failure in it is logged and does not
                // change the outcome of the rejection.
                try
                {
                    // 拒单库存归还
                    if (OnlineStockSyncRecordRepository.SelectByOnlineOrderId(req.OnlineOrderId) != null)
                    {

                        // Restoration only runs when SyncOnlineOrderStock recorded a deduction for
                        // this order, so stock is never added back for an order it never took
                        // stock from.
                        var orderDtoResp = OnlineOrderService.OrderDetail(req.OnlineOrderId);

                        if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
                        {
                            LogHelper.Info("place order fail, query cloud order null:" + req.OnlineOrderId);
                            throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_EXIST, "");
                        }
                        var dto = orderDtoResp.Data;

                        foreach (var item in dto.ProductList)
                        {
                            // The filter matches the one used for deduction in
                            // SyncOnlineOrderStock. Only items with Condition 0 that are not
                            // ReceivingStatus are counted.
                            if (item.Condition == 0 && !item.ReceivingStatus)
                            {
                                MenuItem menuItem = MenuItemService.GetById(item.ProductCode);
                                if (menuItem != null && menuItem.StockControl)
                                {
                                    SyncBusDataTableService.addMenuItemStockSyncBusData(menuItem.ItemCode);
                                    // A positive quantity adds stock back. Example: an item of
                                    // quantity 2 raises the menu item's stock by 2, and a stock
                                    // sync bus row is queued for its item code.
                                    MenuItemService.UpdateMenuItemStock(menuItem, item.Qty);
                                }
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    LogHelper.Error("拒单库存归还失败", e);

                }
                // Once the cloud rejection succeeded, the call reports completion even if the
                // voiding result said otherwise or the stock step failed.
                result.IsCompleted = true;
            }
            return result;
        }
        /// <summary>
        /// 取消已备餐的订单
        /// </summary>
        public CancelOrderResp CancelOrder(CancelOrderReq req)
        {
            var result = new CancelOrderResp();
            // Same flow as RejectOrder without any stock return. The cloud cancel goes first, then
            // the local order is voided.
            var resp = OnlineOrderService.CancelOrder(req.OnlineOrderId, req.Reason, req.OperatedBy);
            if (!resp.isSuccess())
            {
                result.IsCompleted = false;
                result.Message = resp.Message;
            }
            else
            {
                OrderHead ohd = OrderService.OrderHeadByOnlineOrderId(req.OnlineOrderId);
                if (ohd != null)
                {
                    // When no local order maps to the serial, only the cloud side is cancelled.
                    result = BalanceFacade.VoidAllOrderItem(ohd.OrderNo);
                }
               
                result.IsCompleted = true;
            }
            return result;
        }

        /// <summary>
        /// 备餐
        /// </summary>
        public Boolean Prepared(PreparedOrderReq req)
        {

            // The order must already have been accepted locally. Otherwise there is no invoice
            // number to report to the cloud.
            var orderHead = OrderService.OrderHeadByOnlineOrderId(req.OnlineOrderId);
            if (orderHead == null)
            {
                throw new MessageException("DDA Order Is Not Exist!");
            }
            var orderDtoResp = OnlineOrderService.OrderDetail(req.OnlineOrderId);

            if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
            {
                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_EXIST, "");
            }

            var dto = orderDtoResp.Data;
            ChangeOrderStatusRequest changeOrderStatusRequest = new ChangeOrderStatusRequest();
            changeOrderStatusRequest.orderId = dto.OrderId;
            changeOrderStatusRequest.invoiceNo = orderHead.OrderNo;
            // Prepared, DeliveryOrder and PickUp differ only in this actionType value (1, 2 and 3)
            // in the otherwise identical status request.
            changeOrderStatusRequest.actionType = 1;
            changeOrderStatusRequest.operateBy = req.OperatedBy;
            changeOrderStatusRequest.msg = "";
            var res = OnlineOrderService.ChangeOrderStatus(changeOrderStatusRequest);
            if (!res.isSuccess())
            {
                throw new MessageException(res.Message);
            }

            // Always returns true when reached, because a failed status change throws above.
            return res.isSuccess();
        }
        /// <summary>
        /// 配送
        /// </summary>
        public Boolean DeliveryOrder(DeliveryOrderReq req)
        {

            // Same flow as Prepared, with actionType 2.
            var orderHead = OrderService.OrderHeadByOnlineOrderId(req.OnlineOrderId);
            if (orderHead == null)
            {
                throw new MessageException("DDA Order Is Not Exist!");
            }
            var orderDtoResp = OnlineOrderService.OrderDetail(req.OnlineOrderId);

            if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
            {
                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_EXIST, "");
            }

            var dto = orderDtoResp.Data;
            ChangeOrderStatusRequest changeOrderStatusRequest = new ChangeOrderStatusRequest();
            changeOrderStatusRequest.orderId = dto.OrderId;
            changeOrderStatusRequest.invoiceNo = orderHead.OrderNo;
            changeOrderStatusRequest.actionType = 2;
            changeOrderStatusRequest.operateBy = req.OperatedBy;
            changeOrderStatusRequest.msg = "";
            var res = OnlineOrderService.ChangeOrderStatus(changeOrderStatusRequest);
            if (!res.isSuccess())
            {
                throw new MessageException(res.Message);
            }

            return res.isSuccess();
        }
        /// <summary>
        /// 顾客取货
        /// </summary>
        public Boolean PickUp(PickUpOrderReq req)
        {

            // Same flow as Prepared, with actionType 3.
            var orderHead = OrderService.OrderHeadByOnlineOrderId(req.OnlineOrderId);
            if (orderHead == null)
            {
                throw new MessageException("DDA Order Is Not Exist!");
            }
            var orderDtoResp = OnlineOrderService.OrderDetail(req.OnlineOrderId);

            if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
            {
                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_EXIST, "");
            }

            var dto = orderDtoResp.Data;
            ChangeOrderStatusRequest changeOrderStatusRequest = new ChangeOrderStatusRequest();
            changeOrderStatusRequest.orderId = dto.OrderId;
            changeOrderStatusRequest.invoiceNo = orderHead.OrderNo;
            changeOrderStatusRequest.actionType = 3;
            changeOrderStatusRequest.operateBy = req.OperatedBy;
            changeOrderStatusRequest.msg = "";
            var res = OnlineOrderService.ChangeOrderStatus(changeOrderStatusRequest);
            if (!res.isSuccess())
            {
                throw new MessageException(res.Message);
            }

            return res.isSuccess();
        }


        /// <summary>
        /// 拉取接单和支付的在线订单
        /// </summary>
        public void OnlineOrderTodo()
        {
            // Shares StockLockObject with SyncOnlineOrderStock, so in this process an accept pass
            // and a stock pass never run at the same time.
            lock (QuokkaConstants.StockLockObject)
            {
                try
                {
                    ProfileRoot profile = ProfileService.GetProfileRootCache();
                    DateTime beginTime = profile.BranchInfo.BeginTime;
                    DateTime endTime = profile.BranchInfo.EndTime;
                    // Before the current business day starts, the pass does nothing and returns at
                    // once.
                    if (DateTime.Compare(BusinessTimeRule.GetTodayBusinessStartTime(beginTime, endTime), DateUtils.LocalTime) > 0)
                    {
                        // 时间拉取
                        return;
                    }

                    // Fetches the cloud's to-do order list. A failed fetch is only logged, and the
                    // pass ends.
                    var cloudRes = OnlineOrderService.TodoOrderList(true);
                    if (!cloudRes.isSuccess())
                    {
                        LogHelper.Info("获取待处理订单失败");
                        return;
                    }
                    var itemRecord = cloudRes.Data;
                    if (itemRecord == null || itemRecord.RecordList == null || itemRecord.RecordList.Count == 0)
                    {
                        return;
                    }
                    // Each order is handled in its own try, so one failing order doesn't stop the
                    // others.
                    foreach (var orderItem in itemRecord.RecordList)
                    {
                        try
                        {
                            //订单代接单，需要执行接单
                            if (orderItem.Status == (int)OnlineOrderStatusEnum.PreviewNew)
                            {
                                // New orders are only taken here when the cloud marks them for
                                // auto-accept. The rest wait for a manual PlaceOrder.
                                if (!orderItem.AutoTakeOrder)
                                {
                                    continue;
                                }
                                var req = new PlaceOrderReq();
                                req.OnlineOrderId = orderItem.OrderSn;
                                req.OperatedBy = "ralvario";
                                // Runs under the same per-order lock as a manual accept. A clash
                                // with a manual accept throws, and the catch below logs it.
                                PlaceOrder(req);
                            }
                            //如果已经支付，处理支付信息
                            if (orderItem.Status == (int)OnlineOrderStatusEnum.Accepted)
                            {
                                //处理线上支付
                                if (orderItem.PaidFlag)
                                {
                                    // Paid orders that are already accepted get their online
                                    // payment applied to the local order. The boolean result is
                                    // not used here.
                                    OnlineOrderPaymentSync(orderItem.OrderSn);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are logged with the serial and the loop moves on to the
                            // next order.
                            LogHelper.Error("订单：" + orderItem.OrderSn + "处理失败", ex);
                        }

                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("OnlineOrderTodo error", e);
                }
            }
        }

        /// <summary>
        /// 在线订单线上付款状态同步
        /// </summary>
        private bool OnlineOrderPaymentSync(string orderSn)
        {
            //获取订单详情
            var orderDtoResp = OnlineOrderService.OrderDetail(orderSn);

            // Returns false when the cloud detail can't be read, when the order is not fully paid,
            // or when no local order exists for the serial. None of these cases changes anything
            // locally.
            if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
            {
                LogHelper.Info($"订单：{orderSn}请求详情失败,失败原因：{orderDtoResp.Message ?? ""}");
                return false;
            }
            var dto = orderDtoResp.Data;
            //判断订单是否已经支付
            if (!dto.PaidFlag)
            {
                LogHelper.Info($"订单：{orderSn}请求详情失败,未支付完成");
                return false;
            }
            var order = OrderServce.OrderHeadByOnlineOrderId(dto.OrderSn);
            if (order == null)
            {
                LogHelper.Info($"订单：{dto.OrderSn}未被确认");
                return false;
            }
            // Matching versions mean the local order already reflects this cloud state, so no
            // checkout is repeated.
            if(OrderVersionResolver.VersionCompare(order, dto.OrderVersion))
            {
                //版本相等就不用
                return true;
            }
            // An order that is already credited counts as synced and is not checked out twice.
            if (order.Credit)
            {
                return true;
            }
            ProfileRoot profile = ProfileService.GetProfileRootCache();
            // The checkout uses the cloud's pay amount, balance deduction and surcharge, plus the
            // profile's auto-print setting and branch initial.
            var orderRes =OrderServce.OnlineOrderCheckOut(order.OrderNo,
                dto.PayAmount, dto.BalanceDeduction, dto.Surcharge, dto.PaidFlag, profile.PrintOptionInfo.AutoPrintInvoice, profile.BranchInfo.Initial);

            // Success is reported as whether the checkout left the order credited.
            return orderRes.Credit;

        }

        /// <summary>
        /// 在线订单的状态监控
        /// </summary>
        public void OnlineOrderChangeMonitor()
        {
            var now = DateUtils.LocalTime;
            // The window runs from 24 hours 10 seconds ago up to 10 seconds ago. Rows written in
            // the last 10 seconds wait for the next run.
            var end = now.AddSeconds(-10);
            var begin = end.AddHours(-24);
            // Only Order rows still in Sending status are picked up, so a row is retried on each
            // run until it succeeds or leaves the window.
            IList<SyncBusDataTable> busDataTables = SyncBusDataTableService.ListPartionNotSyncBusData("Order", (int)SyncBusStatusEnum.Sending, begin, end).ToList();
            foreach (var syncItem in busDataTables)
            {
                // The request context is switched per row. A row missing merchant or branch falls
                // back to the static configuration, and later calls in this iteration run under
                // that context.
                if (!string.IsNullOrEmpty(syncItem.MerchantId) && !string.IsNullOrEmpty(syncItem.BranchId))
                {
                    RequestContext.SetValue(syncItem.MerchantId, syncItem.BranchId);
                }
                else
                {
                    RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                }
                
                try
                {
                    OrderHead orderHead = OrderService.GetOrderByOrderNo(syncItem.BusNo);
                    OnlineOrderReceiver onlineOrderReceiver = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(syncItem.BusNo);
                    if (orderHead == null)
                    {
                        // A row whose local order no longer exists is marked SyncFail, so it is
                        // not picked up again.
                        syncItem.Status = (int)SyncBusStatusEnum.SyncFail;
                        SyncBusDataTableService.UpdateById(syncItem, syncItem.BuzId.ToString());
                        continue;
                    }
                    if (onlineOrderReceiver == null)
                    {
                        // Local orders that did not come from an online order are skipped, and
                        // their row stays as it is.
                        continue;
                    }
                    decimal necessaryPackageCharge =0;
                    List<OnlineOrderItemMonitorReq> itemMonitorReqs = new List<OnlineOrderItemMonitorReq>();
                    foreach (var item in orderHead.OrderItems)
                    {
                        // Money is sent as integer hundredths and quantities as ten-thousandths,
                        // truncated by the int cast. Example: price 12.35 becomes 1235, qty 1.5
                        // becomes 15000, and 12.349 becomes 1234.
                        var req = new OnlineOrderItemMonitorReq()
                        {
                            onlineItemId = string.IsNullOrEmpty(item.OnlineItemId) ? "0" : item.OnlineItemId,
                            productCode = item.ItemCode,
                            price = (int)(item.Price * 100),
                            priceKind = item.PriceSelect, // 1 - Price 2 - Price on Request 3 - Package
                            qty = (int)(item.Qty * 10000), // QTY 4
                            packagePrice = (int)(item.PackagePrice * 100),
                            pointExchangeItem = item.RedeemItem,
                            condition = item.Condition, // 0-Normal 1-Disposal 2-Breakage 3-Cater
                            consumePoint = (int)(item.RedeemPoints * 100), 
                            gstRate = (int)(item.TaxRate * 100),
                            parentSerialNo = item.ParentSerialNo,
                            parentItemCode = item.ParentItemCode,
                            serialNo = item.SerialNo,
                            idNum = item.IDNo,
                            note = string.IsNullOrEmpty(item.SpecialOrder) ? "" : item.SpecialOrder,
                            voidFlag = item.VoidFlag, // 是否退菜
                            giftFlag = item.GiftFlag, // 是否赠菜
                            memberDiscountRate = orderHead.DiscountKind == DiscountKindEnum.MemberDiscount ? (int)item.Discount : 0,
                            pointsRedeemItemQty = (int)(item.PointsRedeemItemQty * 10000),
                        };

                        //必要包薪收费计算
                        if (orderHead.PackageCharge > 0)
                        {
                            necessaryPackageCharge += item.PackagePrice * item.Qty;
                        }
                        itemMonitorReqs.Add(req);
                    }
                    // Header amounts use the same hundredths scaling. Coupon deduction is voucher
                    // amount plus voucher discount, and only when a voucher id is set. Member
                    // discount uses VoucherDiscount only for member-discount orders. The operator
                    // defaults to "SYSTEM".
                    OnlineOrderMonitorReq monitorReq = new OnlineOrderMonitorReq
                    {
                        merchantId = RequestContext.MerchantId,
                        branchId = RequestContext.BranchId,
                        orderSn = onlineOrderReceiver.OnlineOrderId,
                        invoiceNo = orderHead.OrderNo,
                        orderVersion = OrderVersionResolver.GetUpdateVersion(orderHead), 
                        tableNo = orderHead.TableNo,
                        gst = (int)(orderHead.GST * 100),
                        payAmount = (int)(orderHead.PaidAmount * 100), 
                        paymentTime = orderHead.CheckoutCompleteTime != null ? orderHead.CheckoutCompleteTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : "",
                        credit = orderHead.Credit,
                        serviceCharge = (int)(orderHead.ServiceCharge * 100),
                        otherCharge = (int)(orderHead.OtherCharge * 100),
                        packageAmount = (int)(orderHead.PackageCharge * 100),
                        tips = (int)(orderHead.Tips * 100),
                        pointDeduction = (int)(orderHead.RedeemPoints * 100),
                        consumePoint = (int)(orderHead.TotalRedeemPoints * 100),
                        couponId = orderHead.VoucherID,
                        couponDeduction = !string.IsNullOrEmpty(orderHead.VoucherID) ? ((int)(orderHead.VoucherAmount * 100) + (int)(orderHead.VoucherDiscount * 100)) : 0,
                        operateBy = !string.IsNullOrEmpty(orderHead.OpName) ? orderHead.OpName : "SYSTEM",
                        surCharge = (int)(orderHead.Surcharge * 100),
                        specialCharge = (int)(orderHead.SpecialCharge * 100),
                        manualServiceRate = (int)(orderHead.ManualServiceChargeRate * 100),
                        memberDiscountAmount = orderHead.DiscountKind == DiscountKindEnum.MemberDiscount ? (int)(orderHead.VoucherDiscount * 100) : 0,
                        orderItemList = itemMonitorReqs,
                        persons = orderHead.Persons,
                        kids = orderHead.Kids,
                    };
                    var res = OnlineOrderService.OrderSyncMonitor(monitorReq);
                    if (res.isSuccess())
                    {
                        // On success, the earlier unsuccessful rows for the same business name and
                        // number up to this row are marked successful, because the full current
                        // state that was just sent covers them.
                        var agoDTs = SyncBusDataTableService.ListSyncBusDataNotSuccessBefor(syncItem.BusName, syncItem.BusNo, syncItem.BuzId);
                        foreach (var item in agoDTs)
                        {
                            item.Status = (int)SyncBusStatusEnum.SyncSuccess;
                            SyncBusDataTableService.UpdateById(item, item.BuzId.ToString());
                        }
                        continue;
                    }
                    // A failed push leaves the row in Sending, so the next run sends the order
                    // again.
                    syncItem.Status = (int)SyncBusStatusEnum.Sending;
                    LogHelper.Info("同步订单失败，失败原因:" + res.Message);
                    SyncBusDataTableService.UpdateById(syncItem, syncItem.BuzId.ToString());
                }
                catch (Exception e)
                {
                    // An exception leaves the row untouched, and only the message is logged.
                    LogHelper.Info($"订单:{syncItem.BusNo}监控同步失败，失败原因:{e.Message ?? ""}");
                }
            }
        }
        private void ResetInitOrderHSync(string TableName,string BuzId)
        {
            IList<SyncChangeDataTable> dataTables = SyncChangeDataTableService.ListAllSyncChangeDataByBusNo(TableName, BuzId).ToList();

            foreach (var dt in dataTables)
            {
                dt.Status = 0;
                SyncChangeDataTableService.UpdateById(dt, BuzId);
            }
        }

        /// <summary>
        /// 订单退款处理
        /// </summary>
        public void OnlineRefundReceive()
        {
            //先请求订单详情获取是否支付和支付类型
            var refundListResp = OnlineOrderService.ListOnlineRefundApply();
            // A failed fetch of the refund list is logged, and nothing further happens on this
            // run.
            if (!refundListResp.isSuccess())
            {
                LogHelper.Info("获取退款列表失败，失败原因" + refundListResp.Message);
                return;
            }
            var itemList = refundListResp.Data.RecordList;
            if (itemList == null || itemList.Count() == 0)
            {
                return;
            }
            foreach (var refundItem in itemList)
            {
                try
                {
                    // Each refund application is matched to its local order by the online serial.
                    OrderHead order = OrderServce.OrderHeadByOnlineOrderId(refundItem.OrderSn);
                    if (order == null)
                    {
                        //根本找不到订单？ 应当是本地订单删除了， 退款直接同步退款成功
                        LogHelper.Info($"OrderSn:{refundItem.OrderSn}本地订单不存在，退款视为成功");
                        // With no local order to refund, the application is reported back to the
                        // cloud as handled.
                        OnlineRefundCallBackProccess(refundItem.Id);
                        continue;
                    }
                    // Only cash and deposit-card refunds need a local refund. Any other type is
                    // confirmed to the cloud at once.
                    if (refundItem.RefundType != (int)OnlineRefundTypeEnum.Cash && refundItem.RefundType != (int)OnlineRefundTypeEnum.DepositCard)//变更为退款成功
                    {
                        OnlineRefundCallBackProccess(refundItem.Id);
                        continue;
                    }
                    // A receipt whose PaymentActivityBuzId equals the application id means this
                    // refund was already booked. The cloud is only told again, and no second
                    // refund is made.
                    if (RecvAcctService.ListByParentId(order.OrderNo).Any(x => x.PaymentActivityBuzId?.Equals(refundItem.Id.ToString()) ?? false))
                    {
                        OnlineRefundCallBackProccess(refundItem.Id);
                        continue;
                    }
                    // A null or non-numeric Refund makes decimal.Parse throw. The catch then logs
                    // it, and no callback is sent for that application.
                    OrderRefundReq orderRefundReq = new OrderRefundReq()
                    {
                        OpName = refundItem.ApplyBy,
                        MachineID = "Online",
                        RefundAmount = decimal.Parse(refundItem.Refund ?? ""),
                        PayBy = "ONLINE",
                        Notes = refundItem.Reason,
                        ChangeCridt = false
                    };
                    // Deposit-card refunds are booked as DEPOSIT, and all other refunds keep
                    // ONLINE.
                    if (refundItem.RefundType == (int)OnlineRefundTypeEnum.DepositCard)
                    {
                        orderRefundReq.PayBy = "DEPOSIT";
                    }
                    var resp = PaymentManageFacade.OrderRefund(order.OrderNo, orderRefundReq);

                    // The cloud is told of success only when the local refund reports RefundResult
                    // true. Otherwise it is only logged, and no callback is sent.
                    if (resp != null && resp.RefundResult )
                    {
                        OnlineRefundCallBackProccess(refundItem.Id);
                        continue;
                    }
                    LogHelper.Info($"OrderSn:{refundItem.OrderSn}，退款失败");
                }
                catch (Exception e)
                {
                    LogHelper.Error($"OrderSn:{refundItem.OrderSn}，退款处理失败", e);
                }
            }
        }


        /// <summary>
        /// 退款回调成功
        /// </summary>
        /// <param name="applyId">退款申请id</param>
        private void OnlineRefundCallBackProccess(long applyId)
        {
            // Confirms one application per call. The branch id comes from whatever RequestContext
            // currently holds.
            OnlineRefundCallBackReq onlineRefundCallBackReq = new OnlineRefundCallBackReq()
            {
                branchId = RequestContext.BranchId,
                applyIdList = new List<long>() { applyId },
                syncLocalState = 1,
                operateBy = "System"
            };
            OnlineOrderService.OnlineRefundCallBack(onlineRefundCallBackReq);
        }

        /// <summary>
        /// TableUsed
        /// </summary>
        public void SyncOnlineTableUsed()
        {
            
            // The window runs from one day ago up to two minutes ago, on DateTime.Now.
            var now = DateTime.Now;
            var begin = now.AddDays(-1);
            var end = now.AddMinutes(-2);
            
            // Reads TableUsed rows in status 3 in that window.
            IList<SyncBusDataTable> busDataTables = SyncBusDataTableService.ListPartionNotSyncBusData("TableUsed", 3, begin, end).ToList();

            foreach (var syncItem in busDataTables)
            {
                if (!string.IsNullOrEmpty(syncItem.MerchantId) && !string.IsNullOrEmpty(syncItem.BranchId))
                {
                    RequestContext.SetValue(syncItem.MerchantId, syncItem.BranchId);
                }
                else
                {
                    RequestContext.SetValue(QuokkaStaticConfig.MerchantId, QuokkaStaticConfig.BranchId);
                }

                try
                {
                    IEnumerable<OnlineOrderReceiver> onlineOrderReceivers = OnlineOrderReceiverService.SelectAllOnlineOrderByOrderNo(syncItem.BusNo);

                    // An order number with no online orders behind it has nothing to report, so
                    // its row is closed as successful.
                    if (onlineOrderReceivers == null || onlineOrderReceivers.Count() == 0)
                    {
                        syncItem.Status = (int)SyncBusStatusEnum.SyncSuccess;
                        SyncBusDataTableService.UpdateById(syncItem, syncItem.BuzId.ToString());
                        continue;
                    }
                    // Every online serial mapped to the local order number is sent in one request.
                    var onlineSns = onlineOrderReceivers.Select(x => x.OnlineOrderId).ToList();

                    OnlineTableUsedReq tableUsedReq = new OnlineTableUsedReq
                    {
                        merchantId = RequestContext.MerchantId,
                        branchId = RequestContext.BranchId,
                        onlineOrderSnList = onlineSns
                    };
                    var res = OnlineOrderService.SyncOnlineTableUsed(tableUsedReq);
                    if (res != null && res.Code == "1000")//成功
                    {
                        
                        syncItem.Status = (int)SyncBusStatusEnum.SyncSuccess;
                    }
                    else
                    {
                        // Any other response, or a null one, puts the row back to Sending for a
                        // later run.
                        syncItem.Status = (int)SyncBusStatusEnum.Sending;
                    }
                    SyncBusDataTableService.UpdateById(syncItem, syncItem.BuzId.ToString());
                }
                catch (Exception e)
                {
                    // An exception leaves the row unchanged, and only its message is logged.
                    LogHelper.Info($"订单:{syncItem.BusNo} TableUsed同步失败，失败原因:{e.Message ?? ""}");
                }
    
            }
        }

        /// <summary>
        /// 接单库存同步
        /// </summary>
        public void SyncOnlineOrderStock()
        {
            // 锁加在这里其实有点问题，只能在单库情况下使用
            lock (QuokkaConstants.StockLockObject)
            {
                try
                {

                    // Uses the same business-day gate as OnlineOrderTodo: no stock is taken before
                    // the day starts.
                    ProfileRoot profile = ProfileService.GetProfileRootCache();
                    DateTime beginTime = profile.BranchInfo.BeginTime;
                    DateTime endTime = profile.BranchInfo.EndTime;
                    if (DateTime.Compare(BusinessTimeRule.GetTodayBusinessStartTime(beginTime, endTime), DateUtils.LocalTime) > 0)
                    {
                        // 时间拉取
                        return;
                    }

                    // Reads the same to-do list as OnlineOrderTodo, but only new, not yet accepted
                    // orders are considered here.
                    var cloudRes = OnlineOrderService.TodoOrderList(true);

                    if (!cloudRes.isSuccess())
                    {
                        LogHelper.Info("获取待处理订单失败");
                        return;
                    }
                    var itemRecord = cloudRes.Data;

                    if (itemRecord == null || itemRecord.RecordList == null || itemRecord.RecordList.Count == 0)
                    {
                        return;
                    }
                    var orderItems = itemRecord.RecordList.Where(x => x.Status == (int)OnlineOrderStatusEnum.PreviewNew);

                    if (orderItems == null || orderItems.Count() == 0)
                    {
                        return;
                    }

                    foreach (var orderItem in orderItems)
                    {
                        try
                        {
                            // A stored record tells whether this serial's items were already
                            // deducted, and for which cloud version.
                            var syncInfo = OnlineStockSyncRecordRepository.SelectByOnlineOrderId(orderItem.OrderSn);

                         

                            var orderDtoResp = OnlineOrderService.OrderDetail(orderItem.OrderSn);
                            if (!orderDtoResp.isSuccess() || orderDtoResp.Data == null)
                            {
                                LogHelper.Info("place order fail, query cloud order null:" + orderItem.OrderSn);
                                // A failed detail lookup throws into the per-order catch, which
                                // logs it and moves to the next order.
                                throw new MessageException(QuokkaMessageType.Core_DDA_ORDER_EXIST, "");
                            }
                            if (syncInfo != null && syncInfo.OrderVersion == orderDtoResp.Data.OrderVersion) // 版本相同说明已同步过
                            {
                                continue;
                            }
                            // An order with no products gets no stock change and no sync record.
                            var itemList = orderDtoResp.Data.ProductList;
                            if (itemList == null || itemList.Count() == 0)
                            {
                                continue;
                            }

                            foreach (var item in itemList)
                            {
                                // Only items with Condition 0 that are not ReceivingStatus, whose
                                // menu item has stock control, are deducted.
                                if (item.Condition == 0 && !item.ReceivingStatus)
                                {
                                    MenuItem menuItem = MenuItemService.GetById(item.ProductCode);
                                    if (menuItem != null && menuItem.StockControl)
                                    {
                                        SyncBusDataTableService.addMenuItemStockSyncBusData(menuItem.ItemCode);
                                        // A negative quantity removes stock. Example: an item of
                                        // quantity 3 lowers stock by 3, and a stock sync bus row
                                        // is queued for the item code.
                                        MenuItemService.UpdateMenuItemStock(menuItem, -item.Qty);
                                    }
                                }
                            }
                            // The stored version is moved to the one just processed, so the same
                            // version is skipped on the next pass.
                            if (syncInfo != null)
                            {
                                // update 库存同步记录表，更新订单版本
                                OnlineStockSyncRecordRepository.UpdateOrderVersion(orderItem.OrderSn, orderDtoResp.Data.OrderVersion);
                            }
                            else
                            {
                                // insert 库存同步记录表，更新订单版本
                                var syncRecord = new OnlineStockSyncRecord();
                                syncRecord.CreateAt = DateTime.Now;
                                syncRecord.OnlineOrderId = orderItem.OrderSn;
                                // New records use the Always sync type and the version just
                                // processed. RejectOrder later checks for this record before
                                // returning stock.
                                syncRecord.SyncFlag = (int)OnlineStockSyncTypeEnum.Always;
                                syncRecord.OrderVersion = orderDtoResp.Data.OrderVersion;
                                OnlineStockSyncRecordRepository.Add(syncRecord);
                            }
                        }
                        catch (Exception e)
                        {
                            // One order's failure is logged, and the remaining orders are still
                            // processed.
                            LogHelper.Error("订单：" + orderItem.OrderSn + "库存同步处理失败", e);
                        }
                    }
                    return;
                }
                catch (Exception e)
                {
                    // An error outside the per-order loop, such as a profile or list failure, is
                    // logged and ends the pass.
                    LogHelper.Error("OnlineOrderTodo error", e);

                }
            }
        }


    }
}
