/*
 * Read-only queries over restaurant orders: finding a table's open orders, building order and
 * panel views, searching orders and listing held or pending orders. A table lookup first skips
 * placeholder table names. It then resolves the table through the table set unless the profile
 * allows table numbers to be typed by hand. Only orders since the start of the current business
 * day are searched, and that start comes from the cached profile's branch hours. Panel building
 * loads the order and enriches each item with menu, category, kitchen-screen and discount data,
 * then adds receipts, pledges, online-order details and points. OvertimeOrderTodo is the one
 * method that writes: it merges draft quantities and auto-approves pending items whose deadline
 * has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json.Linq;

using Ninject;

using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Common.Enums;


using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;

using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;

namespace Ralvario.Quokka.Facade.Order
{
    /// <summary>
    /// Keeps no state besides its injected service properties and two kernel-resolved facades, so
    /// every result is read from the services at call time, apart from the profile, which comes
    /// from a cache.
    /// </summary>
    public class OrderQueryFacade
    {
        /// <summary>
        /// Filled by Ninject property injection, so the facade has to be obtained from the kernel;
        /// an instance built with new leaves every service property null.
        /// </summary>
        [Inject]
        public Ralvario.Quokka.Order.Service.Application.IOrderService OrderService
        {
            get;
            set;
        }

        [Inject]
        public Ralvario.Quokka.Order.Service.Application.IOnlineOrderReceiverService OnlineOrderReceiverService
        {
            get;
            set;
        }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.ITableSetService TableSetService { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Application.IRecvAcctService RecvAcctService { get; set; }

        [Inject]
        public Ralvario.Quokka.Product.Service.Application.IMenuItemService MenuItemService { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.IProfileService ProfileService
        {
            get;
            set;
        }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.IPaymentMethodService PaymentMethodService
        {
            get;
            set;
        }

        /// <summary>
        /// Source of channel payment activity records that UnfinishedPayQuery compares against the
        /// order's receipts.
        /// </summary>
        [Inject]
        public IChannelPaymentRecordRepository ChannelPaymentRecordRepository 
        { 
            get; 
            set; 
        }

        [Inject]
        public Ralvario.Quokka.Order.Service.Application.ICancelSalesHeadService CancelSalesHeadService { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Application.ICancelSalesItemService CancelSalesItemService { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Application.IBookingService BookingService { get; set; }

        [Inject]
        public Ralvario.Quokka.Online.Service.Application.IOnlineOrderService OnlineOrderService { get; set; }
        /// <summary>
        /// Queried directly, not through OrderService, for GetById, hold orders, today's orders and
        /// the range query used by OrderNotify.
        /// </summary>
        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderItemRepository OrderItemRepository { get; set; }

        [Inject]
        public IKitchenScreenRepository KitchenScreenRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Product.Service.Application.IMenuCategoryService MenuCategoryService { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.IDiscountSchemaService DiscountSchemaService { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderItemDraftRepository OrderItemDraftRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Domain.Repository.IOrderHeadDraftRepository OrderHeadDraftRepository { get; set; }

        [Inject]
        public Ralvario.Quokka.Data.Service.Application.IOrganizationSettingService OrganizationSettingService { get; set; }

        [Inject]
        public Ralvario.Quokka.Order.Service.Application.IOrderDiscountsService OrderDiscountsService { get; set; }

        /// <summary>
        /// Resolved from the static kernel on every read rather than injected, so whether the same
        /// instance comes back depends on how the kernel binds the type.
        /// </summary>
        private PrintJobListFacade printJobListFacade
        {
            get
            {
                return Infrastructure.Common.Utilities.StaticUtility.Kernel.Get<PrintJobListFacade>();
            }
        }

        /// <summary>
        /// Resolved from the static kernel on every read; OvertimeOrderTodo uses it to approve
        /// overdue pending items.
        /// </summary>
        private BalanceFacade balanceFacade
        {
            get
            {
                return Infrastructure.Common.Utilities.StaticUtility.Kernel.Get<BalanceFacade>();
            }
        }


        /// <summary>
        /// Returns an empty string, never null, when no unpaid order exists for the table or the
        /// table number is a placeholder. It passes on the MessageException that the lookup throws
        /// for an unknown table.
        /// </summary>
        public string GetTabletOrderNo(string tableNo)
        {
            OrderHead order = GetLatestUnpaidTabletOrder(tableNo);

            if (order != null)
            {
                return order.OrderNo;
            }

            return "";
        }

        /// <summary>
        /// withItem is passed only to the plain table-number lookup. The team lookup always asks
        /// for the order without items.
        /// </summary>
        private Ralvario.Quokka.Order.Service.Domain.Entity.OrderHead GetLatestUnpaidTabletOrder(string tableNo, bool withItem = false)
        {

            // An empty table number, one starting with "#", or one of the take-away and quick-sale
            // names is not a real table, so null comes back before any service is called.
            if (string.IsNullOrEmpty(tableNo) || tableNo.StartsWith("#") || tableNo == "TakeAway" || tableNo == "QuickSale" || tableNo == "Take away")
            {
                return null;
            }

            ProfileRoot profile = ProfileService.GetProfileRootCache();

            TableSet tableSet = null;

            // When table numbers are chosen from a list, an unknown number is an error and throws
            // TableNoNotValid. When they are typed by hand, tableSet stays null and the number is
            // searched as typed.
            if (!profile.GeneralInfo.ManuallyEnterTableNumber)
            {
                tableSet = TableSetService.GetTableSetByTableNo(tableNo);

                if (tableSet == null)
                {
                    throw new MessageException(QuokkaMessageType.TableNoNotValid, tableNo);
                }
            }

            DateTime beginTime = profile.BranchInfo.BeginTime;
            DateTime endTime = profile.BranchInfo.EndTime;

            // Orders placed before the start of today's business day, derived from the branch
            // begin and end times, are not considered.
            var orderBeiginTimeToday = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

            // A table with no team number is matched by table number. A table in a team is matched
            // through the team, so every table in the team resolves to the same order.
            if (tableSet == null || string.IsNullOrEmpty(tableSet.TeamNo))
            {

                OrderHead orderHead = OrderService.GetUnpaidLasteastOrderNo(tableNo, orderBeiginTimeToday, withItem);

                if (orderHead != null)
                {
                    return orderHead;
                }
            }
            else
            {
                // A team order with Credit set is rejected and null is returned. SearchOrders in
                // this class reports Credit orders as Paid.
                OrderHead orderHead = OrderService.GerOrderByTeamNo(orderBeiginTimeToday, tableSet.TeamNo, false);

                if (orderHead != null && !orderHead.Credit)
                {
                    return orderHead;
                }
            }


            return null;
        }


        /// <summary>
        /// The order is looked up again by number through GetOrderPanel without merging drafts, so
        /// the caller gets a full panel DTO, typed as OrderDTO.
        /// </summary>
        public OrderDTO GetBalancedOrderByTableNo(string tableNo)
        {
            OrderHead orderHead = GetLatestUnpaidTabletOrder(tableNo, true);

            if (orderHead != null)
            {
                return GetOrderPanel(orderHead.OrderNo);
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list, never null, when the table is a placeholder or has no unpaid
        /// orders. Each order costs one full GetOrderPanel build.
        /// </summary>
        public IEnumerable<OrderDTO> GetBalancedUnpaidOrdersByTableNo(string tableNo)
        {
            IEnumerable<OrderHead> orderHeads = GetUnpaidTabletOrders(tableNo, true);
            IList<OrderDTO> newList = new List<OrderDTO>();
            if (orderHeads != null)
            {
                foreach (var newItem in orderHeads)
                {
                    OrderPanelDTO orderHead = GetOrderPanel(newItem.OrderNo);
                    newList.Add(orderHead);
                }
            }
            return newList;
        }


        /// <summary>
        /// Follows the same placeholder, table-validation and business-day rules as
        /// GetLatestUnpaidTabletOrder but returns every match. It returns null, not an empty
        /// sequence, when nothing qualifies.
        /// </summary>
        private IEnumerable<OrderHead> GetUnpaidTabletOrders(string tableNo, bool withItem = false)
        {
            if (string.IsNullOrEmpty(tableNo) || tableNo.StartsWith("#") || tableNo == "TakeAway" || tableNo == "QuickSale" || tableNo == "Take away")
            {
                return null;
            }

            ProfileRoot profile = ProfileService.GetProfileRootCache();

            TableSet tableSet = null;

            if (!profile.GeneralInfo.ManuallyEnterTableNumber)
            {
                tableSet = TableSetService.GetTableSetByTableNo(tableNo);

                if (tableSet == null)
                {
                    throw new MessageException(QuokkaMessageType.TableNoNotValid, tableNo);
                }
            }

            DateTime beginTime = profile.BranchInfo.BeginTime;
            DateTime endTime = profile.BranchInfo.EndTime;

            var orderBeiginTimeToday = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

            if (tableSet == null || string.IsNullOrEmpty(tableSet.TeamNo))
            {

                IEnumerable<OrderHead> orderHead = OrderService.GetUnpaidOrders(tableNo, orderBeiginTimeToday, withItem);

                if (orderHead != null)
                {
                    return orderHead;
                }
            }
            else
            {
                IEnumerable<OrderHead> teamOrderHead = OrderService.GerOrdersByTeamNo(orderBeiginTimeToday, tableSet.TeamNo, false);

                // Credit orders are dropped from the team result. If none remain, control falls
                // through to the final null.
                var orderHead = teamOrderHead.Where(o => !o.Credit).ToList();

                if (orderHead != null && orderHead.Count() > 0)
                {
                    return orderHead;
                }
            }


            return null;
        }

        /// <summary>
        /// Returns null for a paid order, so callers only get orders that still have a balance.
        /// </summary>
        public OrderDTO GetBalancedOrder(string orderNo)
        {
            return GetOrder(orderNo, true);
        }

        /// <summary>
        /// Returns null when the order number is unknown, or when onlyBalanced is set and the
        /// order's PaymentStatus is Paid.
        /// </summary>
        public OrderDTO GetOrder(string orderNo, bool onlyBalanced = false)
        {
            OrderHead order = OrderService.GetOrderByOrderNo(orderNo);

            if (order != null)
            {
                if (onlyBalanced && order.PaymentStatus == OrderPaymentStatusEnum.Paid)
                {
                    return null;
                }

                OrderDTO orderDTO = this.ConvertToOrderDTO(order);

                // UnfinishedPayQuery loads the head again by id and returns an empty list for
                // Credit orders.
                orderDTO.UnfinishedPayments = this.UnfinishedPayQuery(orderNo);

                return orderDTO;
            }

            return null;
        }

        /// <summary>
        /// Menu items for every item code are fetched in one call. Each order item is then matched
        /// to its menu item by ItemCode, and items with no matching menu item keep only the mapped
        /// values.
        /// </summary>
        private OrderDTO ConvertToOrderDTO(OrderHead order)
        {
            IEnumerable<MenuItem> menuItems = MenuItemService.ListByItemCodes(order.OrderItems.Select(x => x.ItemCode).ToList());

            OrderDTO orderDTO = EntityUtils.Mapper<OrderHead, OrderDTO>(order);
            orderDTO.OrderVersion = OrderVersionResolver.GetUpdateVersion(order);

            foreach (OrderItem item in order.OrderItems)
            {
                OrderItemDTO orderItemDTO = EntityUtils.Mapper<OrderItem, OrderItemDTO>(item);

                var menuItem = menuItems.Where(x => x.ItemCode == orderItemDTO.ItemCode).FirstOrDefault();
                if (menuItem != null)
                {
                    orderItemDTO.PromotionItem = menuItem.PromotionItem;
                    orderItemDTO.AllowDiscount = menuItem.AllowDiscount;
                    orderItemDTO.CanBeRedeemItem = menuItem.CanBeRedeemItem;
                    orderItemDTO.OtherChargeItem = menuItem.OtherChargeItem;
                    orderItemDTO.Description1 = menuItem.Description1;
                    orderItemDTO.Description2 = menuItem.Description2;
                    orderItemDTO.CultureDescription = menuItem.CultureDescription;
                    orderItemDTO.AllowGift = menuItem.AllowGift;
                    // PriceSelect picks which menu sub-description applies: Price1 uses
                    // SubDescription and Price2 uses SubDescription1, shifting by one up to
                    // Price4. Any other value leaves SubDescription as mapped.
                    switch (orderItemDTO.PriceSelect)
                    {
                        case (int)OrderItemPriceSelectEnum.Price1:
                            orderItemDTO.SubDescription = menuItem.SubDescription;
                            break;
                        case (int)OrderItemPriceSelectEnum.Price2:
                            orderItemDTO.SubDescription = menuItem.SubDescription1;
                            break;
                        case (int)OrderItemPriceSelectEnum.Price3:
                            orderItemDTO.SubDescription = menuItem.SubDescription2;
                            break;
                        case (int)OrderItemPriceSelectEnum.Price4:
                            orderItemDTO.SubDescription = menuItem.SubDescription3;
                            break;
                    }
                }

                // A redeemed item shows its OriginalPrice rather than the price it was charged.
                if (orderItemDTO.RedeemItem)
                {
                    orderItemDTO.Price = item.OriginalPrice;
                }

                orderDTO.AddItem(orderItemDTO);
            }



            // UsedGiftCard is set only when the order has receipts, and then is true if any was
            // paid by "GIFTCARD". With no receipts it keeps its mapped value.
            IEnumerable<RecvAcct> recvAccts = RecvAcctService.ListByParentId(order.OrderNo);

            if (recvAccts != null && recvAccts.Count() > 0)
            {
                orderDTO.UsedGiftCard = recvAccts.Any(x=>x.PayBy== "GIFTCARD");
            }

            // Course info is rebuilt once, after every item has been added.
            orderDTO.ResetCourseInfo();

            return orderDTO;
        }

        public OrderBriefHeadDTO GetOrderBriefHead(string orderNo)
        {
            OrderHead orderHead = OrderService.GetOrderByOrderNo(orderNo);

            if (orderHead != null)
            {
                return EntityUtils.Mapper<OrderHead, OrderBriefHeadDTO>(orderHead);
            }

            return null;
        }

        /// <summary>
        /// Mutates the caller's searchField: a bare-date StartTime or EndTime is replaced before
        /// the search runs.
        /// </summary>
        public IEnumerable<OrderSimpleHeadDTO> SearchOrders(OrderSearchField searchField)
        {
            var profile = this.ProfileService.GetProfileRootCache();

            var beginTime = profile.BranchInfo.BeginTime;
            var endTime = profile.BranchInfo.EndTime;

            // A start time at exactly midnight is taken as a whole date and moved to that date's
            // business-day begin time. A start with a time of day is used as given.
            if (searchField.StartTime != null && searchField.StartTime.Value.Date == searchField.StartTime.Value)
            {
                searchField.StartTime = BusinessTimeRule.GetOrderBeginTime(searchField.StartTime.Value.Date, beginTime, endTime);
            }

            // A bare end date D becomes midnight of D plus one day, so orders throughout D are
            // included.
            if (searchField.EndTime != null && searchField.EndTime.Value.Date == searchField.EndTime.Value)
            {
                searchField.EndTime = searchField.EndTime.Value.AddDays(1);
            }

            IList<OrderSimpleHeadDTO> newList = new List<OrderSimpleHeadDTO>();
            // All, Unpaid and Paid search the order table, and Cancelled searches the
            // cancelled-sales table. Any other status returns an empty list.
            if (searchField.PaymentStatus == (int)OrderPaymentStatusEnum.All
                || searchField.PaymentStatus == (int)OrderPaymentStatusEnum.Unpaid
                || searchField.PaymentStatus == (int)OrderPaymentStatusEnum.Paid)
            {
                IEnumerable<OrderHead> orderHeads = OrderService.SearchOrders(searchField);

                // Zero-amount orders are collected so the service can report, through
                // checkVoidItems, which of them go into hasItemOrderNos for the display filter.
                IEnumerable<string> zeroOrderNos = orderHeads.Where(x => x.Amount == 0).Select(x => x.OrderNo);
                IEnumerable<string> hasItemOrderNos = OrderService.checkVoidItems(zeroOrderNos);

                foreach (OrderHead orderHead in orderHeads)
                {
                    if (!displayOrder(orderHead, zeroOrderNos, hasItemOrderNos))
                    {
                        continue;
                    }

                    // Items are loaded with one query per order that passes the filter.
                    orderHead.OrderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                    OrderSimpleHeadDTO dto = EntityUtils.Mapper<OrderHead, OrderSimpleHeadDTO>(orderHead);
                    // PaymentStatus shows only Paid or Unpaid, taken from Credit. ActPaymentStatus
                    // keeps the order's own PaymentStatus.
                    dto.PaymentStatus = orderHead.Credit ? (int)OrderPaymentStatusEnum.Paid : (int)OrderPaymentStatusEnum.Unpaid;
                    dto.ActPaymentStatus = orderHead.PaymentStatus;
                    newList.Add(dto);
                }

                return newList;
            }
            else if (searchField.PaymentStatus == (int)OrderPaymentStatusEnum.Cancelled)
            {
                // Every cancelled sale is reported with status Cancelled, whatever it was mapped
                // from.
                newList = EntityUtils.MapperList<CancelSalesHead, OrderSimpleHeadDTO>(this.CancelSalesHeadService.SearchOrders(searchField));

                foreach (OrderSimpleHeadDTO dto in newList)
                {
                    dto.PaymentStatus = (int)OrderPaymentStatusEnum.Cancelled;
                }

                return newList;
            }

            return newList;
        }

        /// <summary>
        /// Hides an order only when all of these hold: the merchant id is in hideVoidMerchants, the
        /// order has Credit set, its amount is zero, and it is absent from hasItemOrderNos. For a
        /// listed merchant, a Credit order of amount 0 not in that list returns false. The same
        /// order with amount 5 returns true.
        /// </summary>
        private bool displayOrder(OrderHead order, IEnumerable<string> zeroOrderNos, IEnumerable<string> hasItemOrderNos)
        {
            if (!QuokkaConstants.hideVoidMerchants.Contains(QuokkaStaticConfig.MerchantId))
            {
                return true;
            }

            if (!order.Credit)
            {
                return true;
            }

            if (!zeroOrderNos.Contains(order.OrderNo) || (zeroOrderNos.Contains(order.OrderNo) && hasItemOrderNos.Contains(order.OrderNo)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pass-through to OrderService with no business-day adjustment.
        /// </summary>
        public IEnumerable<OrderHead> ListOrdersAfterSpecialTime(DateTime time)
        {
            return OrderService.ListOrdersAfterSpecialTime(time);
        }


        #region =====TO=====

        /// <summary>
        /// When merge is set, draft quantities are written into the loaded order's items as
        /// DraftQty. OrderMerge's returned head is not used here, so the head fields stay as
        /// loaded.
        /// </summary>
        public OrderPanelDTO GetOrderPanel(string orderNo, bool merge = false)
        {
            OrderHead order = OrderService.GetOrderByOrderNo(orderNo);
            if (merge)
            {
                OrderMerge(order, true);
            }

            // The online-order link is looked up before the order's existence is checked, and is
            // used only when the order is found.
            OnlineOrderReceiver onlineOrderReceiver = OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(orderNo);

            if (order != null)
            {

                IEnumerable<MenuItem> menuItems = MenuItemService.getSimpleByItemCode(order.OrderItems.Select(x => x.ItemCode).ToList());
                // Set on the entity before OrderPanelDTO.Map runs.
                order.ActualPointsAmount = this.OrderDiscountsService.GetActualPointsAmount(order.OrderNo);
                OrderPanelDTO orderDTO = OrderPanelDTO.Map(order);
                orderDTO.OrderVersion = OrderVersionResolver.GetUpdateVersion(order);

                // ToDictionary throws if two categories share a Code.
                Dictionary<string, MenuCategory> menuCategoryDict = MenuCategoryService.ListAll().ToDictionary(x => x.Code, n => n);

                if (!string.IsNullOrEmpty(order.BookingNo))
                {
                    Ralvario.Quokka.Order.Service.Domain.Entity.Booking booking = BookingService.GetBookingTableByBookNo(order.BookingNo);
                    if (booking != null)
                    {
                        orderDTO.ReserveNo = booking.BookingNo;
                        // Pledge and swipe-pledge receipts count toward the booking's prepaid
                        // amount. With Prepaid 50 and pledge receipts of 20 and 10,
                        // PledgeProcessed is 30 and PledgeProcessing is 20. With no pledge
                        // receipts they are 0 and 50.
                        var allPledgeRecvAccts = this.RecvAcctService.ListByParentId(orderNo).Where(x => x.PaymentFlag == RecvAcctPaymentFlagEnum.Pledge || x.PaymentFlag == RecvAcctPaymentFlagEnum.SwipePledge);
                        if(allPledgeRecvAccts == null ||allPledgeRecvAccts.Count() == 0)
                        {
                            orderDTO.PledgeProcessed = 0m;
                            orderDTO.PledgeProcessing = booking.Prepaid;
                        }
                        else
                        {
                            var processedQty = allPledgeRecvAccts.Sum(x => x.PaidAmount);

                            orderDTO.PledgeProcessed = processedQty;
                            orderDTO.PledgeProcessing = booking.Prepaid - processedQty;
                        }
                    }
                }

                // Kitchen-screen progress for all items is fetched in one call and matched per
                // item by IDNo below.
                var kitchenScreens = KitchenScreenRepository.GetKitchenScreenByIDs(order.OrderNo, order.OrderItems.Select(x => x.IDNo));

                if (onlineOrderReceiver != null)
                {
                    orderDTO.OnlineOrderId = onlineOrderReceiver.OnlineOrderId;
                    // Portal info is built only when the online-order detail returns data. Empty
                    // pickup time, address or delivery name become null rather than empty strings.
                    ReceiveOrderInfoDTO onlineOrder = OnlineOrderService.OrderDetail(onlineOrderReceiver.OnlineOrderId).Data;
                    if (onlineOrder != null)
                    {
                        OrderPortalInfoDTO orderPortaInfo = new OrderPortalInfoDTO();
                        orderPortaInfo.OnlineOrderStatus = onlineOrder.Status;
                        orderPortaInfo.OnlineOrderStatusDesc = onlineOrder.StatusDesc;
                        orderPortaInfo.OnlineOrderType = onlineOrder.OrderType;
                        orderPortaInfo.OnlineOrderTypeDesc = onlineOrder.OrderTypeDesc;
                        orderPortaInfo.PickupTime = string.IsNullOrEmpty(onlineOrder.PickUpTime) ? null : onlineOrder.PickUpTime;
                        orderPortaInfo.Address = string.IsNullOrEmpty(onlineOrder.ReceiverAddress) ? null : onlineOrder.ReceiverAddress;
                        orderPortaInfo.DeliveryName = string.IsNullOrEmpty(onlineOrder.DeliveryName) ? null : onlineOrder.DeliveryName;
                        orderPortaInfo.SourceKind = order.SourceKind;
                        orderDTO.OrderPortalInfoDTO = orderPortaInfo;
                    }
                }

               

                // Discount schemas are loaded once and used to name the head's and every item's
                // preset discount code.
                var discountSchemas = this.DiscountSchemaService.ListAll();
                if (!string.IsNullOrEmpty(orderDTO.PresetDiscountCode))
                {
                    var schema = discountSchemas.FirstOrDefault(x => x.SchemaCode == orderDTO.PresetDiscountCode);
                    if (schema != null)
                    {
                        orderDTO.PresetDiscountCodeName = schema.SchemaName;
                    }
                }

                // Keeps Items non-null for an order with no items, because GetOrderList sorts on
                // Items.
                if (order.OrderItems.Count == 0)
                {
                    orderDTO.Items = new List<OrderItemDTO>();
                }

                foreach (OrderItem item in order.OrderItems)
                {
                    OrderItemDTO orderItemDTO = OrderItemDTO.Map(item);

                    var menuItem = menuItems.Where(x => x.ItemCode == orderItemDTO.ItemCode).FirstOrDefault();
                    if (menuItem != null)
                    {
                        // The item's own category code wins, and the menu item's code is only a
                        // fallback.
                        var categoryCode = !string.IsNullOrEmpty(item.CategoryCode) ? item.CategoryCode : menuItem.CategoryCode;
                        if (!string.IsNullOrEmpty(categoryCode))
                        {
                            // A code absent from the category list leaves menuCategory null, and
                            // the null check below skips it.
                            MenuCategory menuCategory;
                            menuCategoryDict.TryGetValue(categoryCode, out menuCategory);
                            if (menuCategory != null)
                            {
                                orderItemDTO.CategoryCode = menuCategory.Code;
                                orderItemDTO.Category = menuCategory.Category;
                            }
                        }

                        if (!string.IsNullOrEmpty(orderItemDTO.PresetDiscountCode))
                        {
                            var schema = discountSchemas.FirstOrDefault(x => x.SchemaCode == orderItemDTO.PresetDiscountCode);
                            if (schema != null)
                            {
                                orderItemDTO.PresetDiscountCodeName = schema.SchemaName;
                            }
                        }
                        orderItemDTO.PromotionItem = menuItem.PromotionItem;
                        orderItemDTO.AllowDiscount = menuItem.AllowDiscount;
                        orderItemDTO.CanBeRedeemItem = menuItem.CanBeRedeemItem;
                        orderItemDTO.OtherChargeItem = menuItem.OtherChargeItem;
                        orderItemDTO.Description1 = menuItem.Description1;
                        orderItemDTO.Description2 = menuItem.Description2;
                        orderItemDTO.CultureDescription = menuItem.CultureDescription;
                        orderItemDTO.AllowGift = menuItem.AllowGift;
                        switch (orderItemDTO.PriceSelect)
                        {
                            case (int)OrderItemPriceSelectEnum.Price1:
                                orderItemDTO.SubDescription = menuItem.SubDescription;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price2:
                                orderItemDTO.SubDescription = menuItem.SubDescription1;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price3:
                                orderItemDTO.SubDescription = menuItem.SubDescription2;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price4:
                                orderItemDTO.SubDescription = menuItem.SubDescription3;
                                break;
                        }
                    }

                    if (orderItemDTO.RedeemItem)
                    {
                        orderItemDTO.Price = item.OriginalPrice;
                    }

                    // Items with no kitchen-screen record keep their mapped DoneQty and Finished.
                    KitchenScreen panelKitchenScreen = kitchenScreens.Where(x => x.ID == item.IDNo).FirstOrDefault();
                    if (panelKitchenScreen != null)
                    {
                        orderItemDTO.DoneQty = panelKitchenScreen.DoneQty;
                        orderItemDTO.Finished = panelKitchenScreen.Finished;
                    }

                    orderDTO.AddItem(orderItemDTO);

                    // Called after each added item, so for an order with no items course info is
                    // never reset.
                    orderDTO.ResetCourseInfo();
                }

                IEnumerable<RecvAcct> recvAccts = this.RecvAcctService.ListByParentId(orderNo);

                ProfileRoot profile = this.ProfileService.GetProfileRootCache();

                // With WindcaveV2 or Kounta linked, surcharges count as refundable. With any other
                // EFTPOS type they are subtracted from the refundable amount.
                bool surchargeRefundable = profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.WindcaveV2 || profile.GeneralInfo.LinkEFTPOSType == EFTPOSTypeEnum.Kounta;
                var paymentMethods = this.PaymentMethodService.ListAll();
                // Receipts are grouped by PayBy, PaymentFlag, Notes and activity id. Two card
                // receipts of 30 and 20, each with surcharge 1 and the first with tips 2, give
                // refundable 46, or 48 when surcharges are refundable. Payments is a deferred
                // query, run each time it is enumerated. LinkToDevice is Unknow when no payment
                // method matches PayBy.
                orderDTO.Payments = recvAccts.GroupBy(g => new { g.PayBy, g.PaymentFlag, g.Notes,g.PaymentActivityBuzId}).Select((q) =>
                {
                    OrderPanelPayDTO payDTO = new OrderPanelPayDTO()
                    {
                        PayBy = q.Key.PayBy,
                        PaymentFlag = q.Key.PaymentFlag,
                        Notes = q.Key.Notes,
                        PaidAmount = q.Sum(x => x.PaidAmount),
                        Surcharge = q.Sum(x => x.Surcharge),
                        SpecialCharge = q.Sum(x => x.SpecialCharge),
                        OrgrefundableAmount =
                        q.Sum(x => x.PaidAmount
                        - (surchargeRefundable ? 0 : x.Surcharge)
                        - x.SpecialCharge
                        - x.Tips),
                        Tips = q.Sum(x => x.Tips),
                        IDNos = q.Select(x => x.IDNo).ToList(),
                        LinkToDevice = paymentMethods.Where(x => q.Key.PayBy == x.Payment).FirstOrDefault()==null ? LinkToDeviceEnum.Unknow : paymentMethods.Where(x => q.Key.PayBy == x.Payment).FirstOrDefault().LinkToDevice
                    };

                    return payDTO;
                });


                // EFTPOS receipts are those whose PayBy matches a payment method linked to EFTPOS.
                // Refund is refused if their total is zero or less, or if any single receipt is
                // negative: receipts of 50 and -10 give false although the total is 40.
                var eftRecvAccts = recvAccts.Where(c => paymentMethods.Any(x => x.LinkToDevice == LinkToDeviceEnum.EFTPOS && c.PayBy == x.Payment));
                if (eftRecvAccts.Sum(x => x.PaidAmount) <= 0 || eftRecvAccts.Any(x => x.PaidAmount < 0))
                {
                    orderDTO.AllowEFTPOSRefund = false;
                }
                else
                {
                    orderDTO.AllowEFTPOSRefund = true;
                }
                orderDTO.PaidAmount = recvAccts.Sum(x => x.PaidAmount);

                orderDTO.UsedGiftCard = recvAccts.Any(x => x.PayBy == "GIFTCARD");

                // The table lock flag is only ever raised here, never cleared.
                if (!string.IsNullOrEmpty(order.TableNo))
                {
                    var tableset = this.TableSetService.GetTableSetByTableNo(order.TableNo);
                    if (tableset != null && tableset.RalvarioTOTableLocked == true)
                    {
                        orderDTO.RalvarioTOTableLocked = true;
                    }
                }


                // A member discount replaces any preset discount display with the fixed name
                // "Member Discount".
                if (orderDTO.DiscountKind == DiscountKindEnum.MemberDiscount)
                {
                    orderDTO.PresetDiscountCode = "";
                    orderDTO.PresetDiscountCodeName = "Member Discount";
                }

                orderDTO.UnfinishedPayments = this.UnfinishedPayQuery(orderNo);

                ProfileRoot profileRoot = this.ProfileService.GetProfileRootCache();
                // With a table time limit of 90, TableTimeUntil is 90 minutes after OrderDate.
                orderDTO.TableTimeUntil = orderDTO.OrderDate.AddMinutes(profileRoot.BranchInfo.TableTimeLimit);

                IEnumerable<OrderDiscounts> pointsVoucher = this.OrderDiscountsService.ListOrderDiscountsByOrderNo(orderNo);
                if (pointsVoucher != null && pointsVoucher.Any())
                {
                    // For POINT records, flag 0 rows are used points and flag 1 rows are refunded
                    // points. Used 100 with refunded 40 gives AccumulatedPoints 140, and the
                    // amounts add up the same way.
                    IEnumerable<OrderDiscounts> pointDetails = pointsVoucher.Where(d => d.DiscountType == Quokka.Common.Enums.OrderDiscountsTypeEnum.POINT.ToString());
                    if (pointDetails != null && pointDetails.Any())
                    {
                        orderDTO.AccumulatedPointsUsed = pointDetails.Where(d => d.DiscountFlag == 0).Sum(d => d.PointsUsed);                 //Order Discount
                        orderDTO.AccumulatedPointsRefunded = pointDetails.Where(d => d.DiscountFlag == 1).Sum(d => d.PointsUsed);          //Order Refunds
                        orderDTO.AccumulatedPointsUsedAmount = pointDetails.Where(d => d.DiscountFlag == 0).Sum(d => d.Amount);    //Order Discount Amount
                        orderDTO.AccumulatedPointsRefundedAmount = pointDetails.Where(d => d.DiscountFlag == 1).Sum(d => d.Amount);          //Order Refunds Amount
                        orderDTO.AccumulatedPoints = orderDTO.AccumulatedPointsUsed + orderDTO.AccumulatedPointsRefunded;
                        orderDTO.AccumulatedPointsAmount = orderDTO.AccumulatedPointsUsedAmount + orderDTO.AccumulatedPointsRefundedAmount;
                    }
                    // Each VOUCHER record becomes its own discount entry, with the record's Notes
                    // as the voucher description.
                    IEnumerable<OrderDiscounts> voucherDetails = pointsVoucher.Where(d => d.DiscountType == "VOUCHER");
                    if (voucherDetails != null && voucherDetails.Any())
                    {
                        List<OrderPanelDiscountDTO> discountlist = new List<OrderPanelDiscountDTO>();
                        foreach (var item in voucherDetails)
                        {
                            OrderPanelDiscountDTO discount = new OrderPanelDiscountDTO();
                            discount.DiscountFlag = item.DiscountFlag;
                            discount.DiscountType = item.DiscountType;
                            discount.VoucherID = item.VoucherID;
                            discount.VoucherDesc = item.Notes;
                            discountlist.Add(discount);
                        }
                        orderDTO.Discounts = discountlist;
                    }
                }

                return orderDTO;
            }

            return null;
        }

        /// <summary>
        /// The head is dereferenced straight after GetById, so an unknown order number throws.
        /// Credit orders never have unfinished payments.
        /// </summary>
        public List<PaymentStatusDTO> UnfinishedPayQuery(string orderNo)
        {
            OrderHead orderHead = OrderHeadRepository.GetById(orderNo);
            if (orderHead.Credit)
            {
                return new List<PaymentStatusDTO>();
            }
            //payment Activity
            var paymentSource = this.ChannelPaymentRecordRepository.ListOrderPaymentActivity(orderNo).Where(x => x.Status==PayActivityStatusEnum.Success && x.PaymentTime.CompareTo(DateTime.Today.AddDays(-9))>0  && x.Amount > 0);
            IEnumerable<RecvAcct> recvAccts = this.RecvAcctService.ListOrderRecvAcct(orderNo);

            List<PaymentStatusDTO> payList = new List<PaymentStatusDTO>();

            #region payment activity
            foreach (var item in paymentSource)
            {
                // An activity counts as finished once any receipt carries its BuzId string in
                // PaymentActivityBuzId or in Notes. Only unmatched activity is reported.
                if (!recvAccts.Any(x =>
                x.PaymentActivityBuzId == (item.BuzId.ToString() ?? "")
                || x.Notes == (item.BuzId.ToString() ?? "")
                ))
                {
                    PaymentStatusDTO payment = new PaymentStatusDTO();
                    payment.status = item.Status;
                    payment.Amount = item.Amount;
                    payment.Surcharge = item.Surcharge;
                    payment.Tips = item.Tips;
                    payment.SpecialCharge = item.Specialcharge;
                    payment.Channel = item.Channel;
                    payment.ChannelOrderId = item.BuzId.ToString();
                    payList.Add(payment);
                }
            }
            #endregion

            return payList;
        }

        /// <summary>
        /// Builds a panel from the cancelled-sales tables, flagged with CancelFlag plus reason,
        /// operator and time. It returns null when no cancelled sale has the number. Unlike
        /// GetOrderPanel it adds no payments, kitchen progress, gift flag or redeem pricing.
        /// </summary>
        public OrderPanelDTO GetCancelOrderPanel(string orderNo)
        {
            CancelSalesHead cancelorder = this.CancelSalesHeadService.GetOrderByOrderNo(orderNo);

            if (cancelorder != null)
            {
                IEnumerable<CancelSalesItem> cancelItems = this.CancelSalesItemService.ListByOrderNo(orderNo);

                IEnumerable<MenuItem> menuItems = MenuItemService.ListByItemCodes(cancelItems.Select(x => x.ItemCode).ToList());

                OrderPanelDTO panelDTO = EntityUtils.Mapper<CancelSalesHead, OrderPanelDTO>(cancelorder);

                Dictionary<string, MenuCategory> menuCategoryDict = MenuCategoryService.ListAll().ToDictionary(x => x.Code, n => n);

                panelDTO.CancelFlag = true;
                panelDTO.CancelReason = cancelorder.Reason;
                panelDTO.CancelOperator = cancelorder.Operator;
                panelDTO.CancelAt = cancelorder.CreateAt;

                foreach (CancelSalesItem item in cancelItems)
                {
                    OrderItemDTO orderItemDTO = EntityUtils.Mapper<CancelSalesItem, OrderItemDTO>(item);

                    var menuItem = menuItems.Where(x => x.ItemCode == orderItemDTO.ItemCode).FirstOrDefault();
                    if (menuItem != null)
                    {
                        var categoryCode = !string.IsNullOrEmpty(item.CategoryCode) ? item.CategoryCode : menuItem.CategoryCode;
                        if (!string.IsNullOrEmpty(categoryCode))
                        {
                            // Same lookup as in the order panel: an item or menu category code
                            // missing from the category list is skipped.
                            MenuCategory menuCategory;
                            menuCategoryDict.TryGetValue(categoryCode, out menuCategory);
                            if (menuCategory != null)
                            {
                                orderItemDTO.CategoryCode = menuCategory.Code;
                                orderItemDTO.Category = menuCategory.Category;
                            }
                        }

                        orderItemDTO.PromotionItem = menuItem.PromotionItem;
                        orderItemDTO.AllowDiscount = menuItem.AllowDiscount;
                        orderItemDTO.CanBeRedeemItem = menuItem.CanBeRedeemItem;
                        orderItemDTO.OtherChargeItem = menuItem.OtherChargeItem;
                        orderItemDTO.Description1 = menuItem.Description1;
                        orderItemDTO.Description2 = menuItem.Description2;
                        orderItemDTO.CultureDescription = menuItem.CultureDescription;
                        switch (orderItemDTO.PriceSelect)
                        {
                            case (int)OrderItemPriceSelectEnum.Price1:
                                orderItemDTO.SubDescription = menuItem.SubDescription;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price2:
                                orderItemDTO.SubDescription = menuItem.SubDescription1;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price3:
                                orderItemDTO.SubDescription = menuItem.SubDescription2;
                                break;
                            case (int)OrderItemPriceSelectEnum.Price4:
                                orderItemDTO.SubDescription = menuItem.SubDescription3;
                                break;
                        }
                    }

                    panelDTO.AddItem(orderItemDTO);
                }

                // Course info is reset once here, after the loop, unlike the per-item reset in
                // GetOrderPanel.
                panelDTO.ResetCourseInfo();

                return panelDTO;
            }

            return null;
        }

        /// <summary>
        /// Held orders from today's business-day start up to now, each with its items loaded by a
        /// separate query, sorted by HoldTime ascending.
        /// </summary>
        public IEnumerable<OrderSimpleHeadDTO> GetHoldOrders()
        {
            ProfileRoot profile = ProfileService.GetProfileRootCache();

            DateTime beginTime = profile.BranchInfo.BeginTime;
            DateTime endTime = profile.BranchInfo.EndTime;

            var orderBeiginTimeToday = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

            IEnumerable<OrderHead> orderHeadList = OrderHeadRepository.GetHoldOrders(orderBeiginTimeToday, DateTime.Now);
            IList<OrderSimpleHeadDTO> newList = new List<OrderSimpleHeadDTO>();
            foreach (var orderHead in orderHeadList)
            {
                orderHead.OrderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                OrderSimpleHeadDTO dto = EntityUtils.Mapper<OrderHead, OrderSimpleHeadDTO>(orderHead);
                dto.PaymentStatus = orderHead.Credit ? (int)OrderPaymentStatusEnum.Paid : (int)OrderPaymentStatusEnum.Unpaid;
                dto.ActPaymentStatus = orderHead.PaymentStatus;
                newList.Add(dto);
            }

            return newList.OrderBy(n => n.HoldTime);
        }

        /// <summary>
        /// Draft items are matched to order items by both IDNo and ItemCode. With qty set, the
        /// draft quantity goes into DraftQty. Otherwise it overwrites Qty. A voided draft of
        /// quantity 2 becomes -2. AutoFlag is copied from the draft's VoidFlag. The returned head
        /// is the mapped draft head carrying the merged items, or the original order when no draft
        /// exists.
        /// </summary>
        private OrderHead OrderMerge(OrderHead order, bool qty = false)
        {
            OrderHeadDraft orderdraft = OrderService.GetOrderDraftByOrderNo(order.OrderNo);

            if (orderdraft != null)
            {
                foreach (var orderItem in order.OrderItems)
                {
                    var orderItemDraft = orderdraft.OrderItems.Where(x => x.IDNo == orderItem.IDNo && x.ItemCode == orderItem.ItemCode).FirstOrDefault();
                    if (orderItemDraft != null)
                    {
                        if (qty)
                        {

                            orderItem.DraftQty = orderItemDraft.VoidFlag ? -1 * orderItemDraft.Qty : orderItemDraft.Qty;
                        }
                        else
                        {
                            orderItem.Qty = orderItemDraft.VoidFlag ? -1 * orderItemDraft.Qty : orderItemDraft.Qty;
                        }


                        orderItem.VoidFlag = orderItemDraft.VoidFlag;
                        orderItem.AutoFlag = orderItemDraft.VoidFlag;
                        orderItem.PendingFlag = orderItemDraft.PendingFlag;
                    }
                }

                var orderItems = order.OrderItems;
                order = EntityUtils.Mapper<OrderHeadDraft, OrderHead>(orderdraft);
                order.OrderItems = orderItems;
            }

            return order;
        }

        /// <summary>
        /// Draft quantities are merged into each panel only when asked for Pending orders. Each
        /// order costs one full panel build.
        /// </summary>
        public IEnumerable<OrderPanelDTO> GetOrderList(PendingEnum? key)
        {
            IList<OrderPanelDTO> panelDTOs = new List<OrderPanelDTO>();
            IEnumerable<OrderHead> orders = this.GetTodayOrders(key);

            foreach (OrderHead item in orders)
            {
                var mergeFlag = key == PendingEnum.Pending;
                OrderPanelDTO orderPanelDTO = GetOrderPanel(item.OrderNo, mergeFlag);

                panelDTOs.Add(orderPanelDTO);
            }

            // Ordered by the smallest BatchNumber among each panel's Pending items. An order with
            // no Pending items sorts by the default value, and Items must not be null.
            panelDTOs = panelDTOs.OrderBy(n => n.Items.Where(x => x.PendingFlag == ItemPendingStatus.Pending).Select(x => x.BatchNumber).DefaultIfEmpty().Min()).ToList();

            return panelDTOs;
        }

        /// <summary>
        /// Runs inside one unit of work, and Complete is reached only if every order is processed
        /// without an exception.
        /// </summary>
        public void OvertimeOrderTodo()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                var orders = this.GetTodayOrders(PendingEnum.Pending).ToList();
                for (int i = 0; i < orders.Count(); i++)
                {
                    OrderHead item = orders[i];

                    // Here the merged result is used, so Qty is overwritten from the draft and the
                    // approval request is mapped from the draft head.
                    item = OrderMerge(item);

                    // An item is overdue when it is still pending, its PendingEndAt has passed,
                    // and it is not voided unless AutoFlag is set. Orders with no overdue items
                    // are skipped, and the rest are approved as AutoPass.
                    List<OrderItem> itemList = item.OrderItems.ToList().Where(x =>
                    x.PendingFlag != ItemPendingStatus.NotPending &&
                    (!x.VoidFlag || x.AutoFlag) &&
                    x.PendingEndAt != null &&
                    x.PendingEndAt <= DateTime.Now).ToList();
                    if (itemList.Count > 0)
                    {
                        var approveReq = EntityUtils.Mapper<OrderHead, OCApproveReq>(item);
                        approveReq.OrderItems = EntityUtils.MapperList<OrderItem, OCApproveItem>(itemList);

                        balanceFacade.ApprovePending(approveReq, ItemPendingStatus.AutoPass);
                    }
                }

                uow.Complete();
            }
        }

        /// <summary>
        /// A null status is handed to the repository unchanged. Items are loaded per order and the
        /// result is a materialized list, so callers can enumerate it more than once.
        /// </summary>
        private IEnumerable<OrderHead> GetTodayOrders(PendingEnum? pengdingStatus)
        {
            var profile = this.ProfileService.GetProfileRootCache();

            var beginTime = profile.BranchInfo.BeginTime;
            var endTime = profile.BranchInfo.EndTime;

            var orderBeiginTimeToday = BusinessTimeRule.GetTodayOrderBeiginTime(beginTime, endTime);

            IEnumerable<OrderHead> orders = OrderHeadRepository.GetTodayOrders(orderBeiginTimeToday, pengdingStatus);

            List<OrderHead> list = new List<OrderHead>();
            foreach (OrderHead item in orders)
            {

                List<OrderItem> itemList = this.OrderItemRepository.ListByParentId(item.OrderNo).ToList();
                item.OrderItems = itemList;
                list.Add(item);
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Always returns the current time as LastTime, so a caller can pass it back to ask only
        /// about later orders. A first call without LastTime reports no new orders.
        /// </summary>
        public OCOrder OrderNotify(DateTime? LastTime)
        {

            OCOrder result = new OCOrder();
            result.LastTime = DateTime.Now;
            if (!LastTime.HasValue)
            {
                result.OrderNotify = false;
            }
            else
            {
                IEnumerable<OrderHead> orders = this.OrderHeadRepository.GetRangeOrders(LastTime.Value);

                // OrderNotify is true when any order falls in the range starting at LastTime.
                result.OrderNotify = orders.ToList().Count > 0;
            }
            return result;


        }
    }
}
