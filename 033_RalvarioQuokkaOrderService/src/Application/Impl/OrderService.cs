/*
 * Implements the order application service: it loads order heads with their items, saves balanced
 * orders, moves items from one table's order to another, records checkout payments together with
 * point and voucher discounts and member balances, and handles refunds and online payments.
 * Ninject injects every collaborator through a public property, and the class keeps no other state
 * between calls. Methods that write open a UnitOfWork, make all their repository calls inside it,
 * and call Complete as their last step. Balance and CheckOutCheck both use CheckOrderStatus as a
 * version gate against concurrent edits. CheckOut runs CheckOutCheck first. That call changes the
 * loaded head and appends synthetic payment lines to the command, and CheckOut then persists all
 * of it.
 */
using Newtonsoft.Json;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Infrastructure.Platform.Service.Sequence;


namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    /// <summary>
    /// Reads and writes all go through the injected repositories and services. Several public
    /// methods call each other (CheckOut into CheckOutCheck and RecordMemberInfo, OrderRefund into
    /// SubstractOrderPaidAmount and UpdateOrderCredit), so a change to one can change the behaviour
    /// of the others.
    /// </summary>
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Ninject sets properties marked [Inject] after it constructs the object. An instance
        /// created with plain new has every repository null until these are assigned.
        /// </summary>
        [Inject]
        public IOrderHeadRepository OrderHeadRepository
        {
            get;
            set;
        }

        [Inject]
        public IOrderHeadDraftRepository OrderHeadDraftRepository
        {
            get;
            set;
        }

        [Inject]
        public IOrderItemRepository OrderItemRepository
        {
            get;
            set;
        }

        [Inject]
        public IOrderItemDraftRepository OrderItemDraftRepository
        {
            get;
            set;
        }

        [Inject]
        public IRecvAcctRepository RecvAcctRepository
        {
            get;
            set;
        }

        [Inject]
        public IBookingRepository BookingRepository
        {
            get;
            set;
        }

        [Inject]
        public IOnlineOrderReceiverService OnlineOrderReceiverService
        {
            get;
            set;
        }

        [Inject]
        public IRecvAcctService RecvAcctService
        {
            get;
            set;
        }

        [Inject]
        public ICancelSalesHeadRepository CancelSalesHeadRepository
        {
            get;
            set;
        }

        /// <summary>
        /// Used only by GetNewOrderNo, which is the single source of new order numbers for Balance
        /// and MergeOrder.
        /// </summary>
        [Inject]
        public ISequenceRepository SequenceRepository
        {
            get;
            set;
        }

        [Inject]
        public ITeamsOrderRepository TeamsOrderRepository
        {
            get;
            set;
        }

        [Inject]
        public ISyncChangeDataTableService SyncChangeDataTableService
        {
            get;
            set;
        }

        [Inject]
        public ISyncBusDataTableService SyncBusDataTableService
        {
            get;
            set;
        }

        /// <summary>
        /// Read in MergeOrder for the default organisation setting, whose Iso3 is copied onto the
        /// command before amounts are calculated.
        /// </summary>
        [Inject]
        public IOrganizationSettingRepository organizationSettingRepository
        {
            get;
            set;
        }

        [Inject]
        public IAccountSalesService AccountSalesService
        {
            get;
            set;
        }

        /// <summary>
        /// Tracks push rows per order. A new order gets a fresh PushProcess row, and an existing
        /// order has its flag reset whenever it is saved, paid or refunded.
        /// </summary>
        [Inject]
        public IPushProcessRepository PushProcessRepository
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies the actual points amount used before validation, and the highest discount IDNo
        /// used to number new discount rows in CheckOut.
        /// </summary>
        [Inject]
        public IOrderDiscountsService OrderDiscountsService
        {
            get;
            set;
        }

        [Inject]
        public IOrderDiscountsRepository OrderDiscountsRepository
        {
            get;
            set;
        }

        [Inject]
        public IMenuItemService MenuItemService
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the newest unpaid head for a table created at or after the start time, as
        /// filtered by the repository, or null if there is none. An empty or null tableNo returns
        /// null without querying.
        /// </summary>
        public OrderHead GetUnpaidLasteastOrderNo(string tableNo, DateTime orderStartTime, bool withItem)
        {
            if (string.IsNullOrEmpty(tableNo))
            {
                return null;
            }

            // The repository result is filtered again on PaymentStatus here. OrderByDescending on
            // OrderDate followed by FirstOrDefault picks the latest order, and equal dates keep
            // the repository's order because LINQ ordering is stable.
            var orderHead = OrderHeadRepository.ListUnpaidOrderHeadByDate(tableNo, orderStartTime)
                .Where((x) => x.PaymentStatus != OrderPaymentStatusEnum.Paid)
                .OrderByDescending((x) => x.OrderDate)
                .FirstOrDefault();

            if (orderHead != null)
            {
                if (withItem)
                {
                    // Items are loaded separately from the head. ResetParentLevelIDNo then runs
                    // over them, so callers get items with the parent/level fields that builder
                    // derives.
                    orderHead.OrderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                    OrderItemRelationBuilder.ResetParentLevelIDNo(orderHead.OrderItems);
                }
                return (orderHead);
            }
            return null;
        }

        /// <summary>
        /// Same query as GetUnpaidLasteastOrderNo, but every matching head is kept, newest first.
        /// The result is a lazily evaluated LINQ sequence rather than a materialised list.
        /// </summary>
        public IEnumerable<OrderHead> GetUnpaidOrders(string tableNo, DateTime orderStartTime, bool withItem)
        {

            var orderHeads = OrderHeadRepository.ListUnpaidOrderHeadByDate(tableNo, orderStartTime)
                .Where((x) => x.PaymentStatus != OrderPaymentStatusEnum.Paid)
                .OrderByDescending((x) => x.OrderDate);

            if (orderHeads != null)
            {
                if (withItem)
                {
                    
                    // With withItem set, each head in the sequence gets its item list and parent
                    // relations rebuilt, in the same way as the single-order lookups.
                    foreach (var orderHead in orderHeads)
                    {
                        orderHead.OrderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                        OrderItemRelationBuilder.ResetParentLevelIDNo(orderHead.OrderItems);
                    }
                }

                return orderHeads;
            }
            return null;
        }

        /// <summary>
        /// Central loader used by MergeOrder, CheckOrderStatus, OnlineOrderCheckOut, ReturnRecvAcct
        /// and others. It returns the head with items and rebuilt parent relations, plus
        /// PaymentCount taken from existing receipt rows. A missing order returns null.
        /// </summary>
        public OrderHead GetOrderByOrderNo(string orderNo)
        {
            var orderOrder = OrderHeadRepository.GetById(orderNo);
            if (orderOrder != null)
            {
                orderOrder.OrderItems = OrderItemRepository.ListByParentId(orderOrder.OrderNo).ToList();
                OrderItemRelationBuilder.ResetParentLevelIDNo(orderOrder.OrderItems);
                // PaymentCount stays at the head's loaded value when the service returns null.
                // Otherwise it is the number of receipt rows, for example 3 for three recorded
                // payments.
                IEnumerable<RecvAcct> recvAccts = RecvAcctService.ListByParentId(orderNo);
                if (recvAccts != null)
                {
                    orderOrder.PaymentCount = recvAccts.Count();
                }
            }
            return orderOrder;
        }

        /// <summary>
        /// Reads the draft copy of an order. GetValidById decides which drafts count, and null is
        /// returned when none qualifies.
        /// </summary>
        public OrderHeadDraft GetOrderDraftByOrderNo(string orderNo)
        {
            var orderOrder = OrderHeadDraftRepository.GetValidById(orderNo);
            if (orderOrder != null)
            {
                // Draft items flagged DelFlag are excluded, so a draft whose items were all
                // removed comes back with an empty item list.
                var itemDrafts = OrderItemDraftRepository.ListByParentId(orderOrder.OrderNo).Where(x => x.DelFlag == false).ToList();
                orderOrder.OrderItems = itemDrafts;
                return orderOrder;
            }
            return null;
        }

        private string GetNewOrderNo()
        {
            // Asks the sequence repository for the next date-based number for the "ORDER_HEAD" key
            // under the current deploy type. Later code takes the first six characters of order
            // numbers as the second argument to GetNextInvoiceNo.
            return SequenceRepository.GetNextDateSequence(QuokkaStaticConfig.DeployType,"ORDER_HEAD", 4, 1);
        }

        /// <summary>
        /// Saves the order state sent in a BalanceHead. An empty OrderNo creates a new order.
        /// Otherwise the existing order is loaded, has the balance applied, and is rewritten as a
        /// whole (head and items deleted, then inserted again) inside one unit of work.
        /// </summary>
        public OrderHead Balance(BalanceHead balanceHead)
        {

            OrderHead orderHead;
            var ndt = DateUtils.LocalTime;
            // The generated number is written back onto balanceHead itself, so the caller's object
            // carries the new OrderNo after the call.
            if (string.IsNullOrEmpty(balanceHead.OrderNo))
            {
                balanceHead.OrderNo = GetNewOrderNo();
                orderHead = new OrderHead();
                // OrderDate and BuzUpdateAt share one timestamp taken once at the start of the
                // call.
                orderHead.OrderDate = ndt;
                orderHead.BuzUpdateAt = ndt;
                orderHead.ResetFromBalance(balanceHead);
                orderHead.ServicePerson = balanceHead.OpName;
                orderHead.Channel = balanceHead.Channel;
                orderHead.ChannelOrderDisplayId = balanceHead.ChannelOrderDisplayId;
                orderHead.NotifyStatus = OrderNotifyStatus.None;
                // The New mark selects the insert-only path and the creation of a PushProcess row
                // further down.
                orderHead.MarkNew();
            }
            else
            {
                // Mobile sources, online edits made from online, and channel edits made from a
                // channel load the order directly with no version check. Every other combination
                // must pass CheckOrderStatus.
                if (balanceHead.SourceKind == SourceKindEnum.MOBILE||
                    (balanceHead.SourceKind == SourceKindEnum.ONLINE
                        && balanceHead.OpFrom == SourceKindEnum.ONLINE)
                    ||(balanceHead.SourceKind == SourceKindEnum.CHANNEL
                        && balanceHead.OpFrom == SourceKindEnum.CHANNEL))
                {
                    orderHead = this.GetOrderByOrderNo(balanceHead.OrderNo);
                }
                else if(!this.CheckOrderStatus(balanceHead.OrderNo, balanceHead.OrderVersion, balanceHead.OpFrom, out orderHead))
                {
                    throw new ConflictException(QuokkaMessageType.OrderConflict);
                }

                // The change test runs before ResetFromBalance overwrites the head. Doing it
                // afterwards would compare the head with itself, and BuzUpdateAt would never move.
                if (orderHead.BuzDataChanged(balanceHead))
                {
                    orderHead.BuzUpdateAt = ndt;
                }
                orderHead.ResetFromBalance(balanceHead);
                // The Dirty mark makes the save below delete the stored head and items before
                // inserting the new state.
                orderHead.MarkDirty();
            }

            // The points amount is read from stored discount rows before Validate runs, so
            // validation sees the current points deduction.
            orderHead.ActualPointsAmount = this.OrderDiscountsService.GetActualPointsAmount(orderHead.OrderNo);


            string errorMsg;
            // A failed validation throws its message before the unit of work opens, so nothing is
            // written.
            if (!orderHead.Validate(out errorMsg))
            {
                throw new MessageException(errorMsg);
            }

            using (var unitOfWork = new UnitOfWork())
            {
                // Items are removed before the head, then both are inserted again from memory. Any
                // stored item not present in OrderItems is gone after the save.
                if (orderHead.IsDirty())
                {
                    OrderItemRepository.RemoveByParentId(orderHead.OrderNo);
                    OrderHeadRepository.RemoveById(orderHead);
                }
                OrderHeadRepository.SpeedInsert(orderHead);


                // New orders get a fresh PushProcess row. Existing orders have their push flag
                // reset to true so the change is picked up again.
                if (orderHead.IsNew())
                {
                    var push = new PushProcess();
                    push.OrderNo = orderHead.OrderNo;
                    PushProcessRepository.Add(push);
                }
                else
                {
                    PushProcessRepository.ResetPushFlag(orderHead.OrderNo, true);
                }


                // Items marked removed are dropped simply by not being inserted again, because the
                // previous rows were already deleted. An empty list skips the insert call.
                var orderItems = orderHead.OrderItems.Where(x => !x.IsRemoved()).ToList();
                if (orderItems.Count > 0)
                {
                    OrderItemRepository.SpeedInsert(orderItems);
                }

                // A reservation number marks that booking as arrived and linked to this order, and
                // queues a booking change for sync.
                if (!string.IsNullOrEmpty(balanceHead.ReserveNo))
                {
                    var booking = BookingRepository.GetBookingTableByBookNo(balanceHead.ReserveNo);
                    booking.Arrived = true;
                    booking.OrderNo = orderHead.OrderNo;
                    BookingRepository.UpdateById(booking, booking.BookingNo);

                    this.SyncChangeDataTableService.addBookingSyncChangeData(booking.BookingNo);
                }
                // An online order id is linked to the order number so OrderHeadByOnlineOrderId and
                // CheckOrderStatus can find it later.
                if (!string.IsNullOrEmpty(balanceHead.OnlineOrderId))
                {
                    this.OnlineOrderReceiverService.SaveOnlineOrderReceiver(balanceHead.OnlineOrderId, orderHead.OrderNo);
                }
                // The order sync entry is queued last, then Complete is called. An exception on
                // any earlier step leaves Complete uncalled.
                this.SyncBusDataTableService.addOrderSyncBusData(orderHead);
                unitOfWork.Complete();
            }
            return orderHead;
        }

        /// <summary>
        /// Moves selected items from the source order to a target table's order. The target is
        /// either an existing order or a new one built from the source's settings. Each moved item
        /// is voided in the source, a negative line is added to the source, and a positive copy is
        /// added to the target. Returns (source, target) and two maps: target IDNo to original
        /// source IDNo, and new negative source IDNo to original source IDNo.
        /// </summary>
        public Tuple<OrderHead, OrderHead> MergeOrder(MergeOrderCommand command, FeeChargeCalculatePolicy feeChargeCalculatePolicy,string teamNo ,string combinTableNos, out Dictionary<int, int> tarToSouINDoMap, out Dictionary<int, int> souNewToSouINDoMap)
        {
            var souceOrder = GetOrderByOrderNo(command.OrderNo);
            if (souceOrder == null)
            {
                throw new MessageException(QuokkaMessageType.OrderNotExist);
            }

            // Moving to the same table is rejected, and so is moving from a fully paid order.
            if (souceOrder.TableNo == command.TargetTableNo)
            {
                throw new MessageException(QuokkaMessageType.PleaseChangeTable);
            }

            if (souceOrder.PaymentStatus == OrderPaymentStatusEnum.Paid)
            {
                throw new MessageException(QuokkaMessageType.OrderAlreadyPaid);
            }



            OrderHead tarOrder = null;
            // An existing target takes the source's ExperienceFlag and is marked Dirty so its head
            // is updated rather than added.
            if (!string.IsNullOrEmpty(command.TargetOrderNo))
            {
                tarOrder = GetOrderByOrderNo(command.TargetOrderNo);
                tarOrder.ExperienceFlag = souceOrder.ExperienceFlag;
                tarOrder.MarkDirty();
            }
            else
            {
                // A new target copies billing kind, GST, charge rates, pending and discount
                // settings and OrderDate from the source. TeamNo and TeamTables come from the
                // parameters, and it starts with an empty item list.
                tarOrder = new OrderHead()
                {
                    OrderNo = GetNewOrderNo(),
                    TableNo = command.TargetTableNo,
                    ServicePerson = command.OpName,
                    OpName = command.OpName,
                    MachineID = command.MachineID,
                    DueTime = null,
                    OrderDate = souceOrder.OrderDate,
                    BillKind = souceOrder.BillKind,
                    CurrentGSTRate = souceOrder.CurrentGSTRate,
                    PriceIncludesGST = souceOrder.PriceIncludesGST,
                    ServiceChargeRate = souceOrder.ServiceChargeRate,
                    OtherChargeRate = souceOrder.OtherChargeRate,
                    PayAfterDinner = souceOrder.PayAfterDinner,
                    ExperienceFlag = souceOrder.ExperienceFlag,
                    PendingOrder = souceOrder.PendingOrder,
                    OrderItems = new List<OrderItem>(),
                    TeamNo = teamNo,
                    DiscountKind = souceOrder.DiscountKind,
                    VoucherAmount=souceOrder.VoucherAmount,
                    TeamTables = combinTableNos,
                    ManualServiceChargeRate = souceOrder.ManualServiceChargeRate
                };
                tarOrder.MarkNew();
            }

            // These counters start at the highest existing IDNo and OrderIndex and are
            // pre-incremented per moved item. Example: source IDNos 1–3 and target IDNos 1–7 mean
            // the first negative line gets 4 and its target copy gets 8, and the next pair gets 5
            // and 9.
            int maxSouTaINDo = 0;
            int maxSouINDo = 0;
            if (souceOrder.OrderItems != null && souceOrder.OrderItems.Count != 0)
            {
                maxSouTaINDo = souceOrder.GetMaxItemIdNo(StaticConfig.Settings.DeployType);
                maxSouINDo = souceOrder.GetMaxItemOrderIndex(StaticConfig.Settings.DeployType);
            }

            // The target counters are computed again inside the block when the target already has
            // items. An empty new target keeps whatever GetMaxItemIdNo returns for it, and its
            // order index starts from 0.
            int maxTarINDo = tarOrder.GetMaxItemIdNo(StaticConfig.Settings.DeployType);
            int maxTarTmpINDo = 0;
            if (tarOrder.OrderItems != null && tarOrder.OrderItems.Count != 0)
            {
                maxTarINDo = tarOrder.GetMaxItemIdNo(StaticConfig.Settings.DeployType);
                maxTarTmpINDo = tarOrder.GetMaxItemOrderIndex(StaticConfig.Settings.DeployType);
            }

            // Iso3 falls back to "AUS" when no default organisation setting exists. The command
            // carries it into the CalcAmount calls below.
            var defSetting=organizationSettingRepository.GetDefaultOrgSetting();
            if (defSetting != null)
            {
                command.Iso3 = defSetting.Iso3;                
            }
            else
            {
                command.Iso3 = "AUS";
            }


            tarToSouINDoMap = new Dictionary<int, int>();
            souNewToSouINDoMap = new Dictionary<int, int>();


            // All four counters advance together on every pass, so each moved item uses exactly
            // one new IDNo and OrderIndex on each side.
            foreach (var updateItem in command.Items)
            {
                maxSouTaINDo++;
                maxSouINDo++;
                maxTarINDo++;
                maxTarTmpINDo++;

                var items = souceOrder.OrderItems;
                // An item is matched by both IDNo and ItemCode. It must exist, not be voided, and
                // still have unpaid quantity. A duplicated IDNo in the command fails on its second
                // pass because the first pass already voided the item, and it throws before
                // anything is persisted.
                var reItem = items.FirstOrDefault(x => x.IDNo == updateItem.IDNo && x.ItemCode == updateItem.ItemCode);
                if (reItem == null || reItem.VoidFlag || reItem.Qty - reItem.PaidQty <= 0)
                {
                    throw new MessageException(QuokkaMessageType.InvalidObject, "Items");
                }
                // SIDNo is set to the item's own IDNo because the persistence loop updates dirty
                // source items keyed by SIDNo and throws when it is zero or less.
                reItem.VoidFlag = true;
                reItem.SIDNo = reItem.IDNo;
                reItem.MarkDirty();

                var ndt = DateUtils.LocalTime;
                // The negative line cancels only the unpaid part. Example: Qty 3 with PaidQty 1
                // gives Qty -2, voided and pointing back through SIDNo and SourceIdNo to the
                // original.
                var clction = new OrderItem()
                {
                    ItemCode = reItem.ItemCode,
                    Condition = reItem.Condition,
                    CourseCode = reItem.CourseCode,
                    CourseSendFlag = reItem.CourseSendFlag,
                    Price = reItem.Price,
                    PriceSelect = reItem.PriceSelect,
                    Discount = reItem.Discount,
                    TaxRate = reItem.TaxRate,
                    PrintFlag = reItem.PrintFlag,
                    OriginalPrice = reItem.OriginalPrice,
                    PresetDiscountCode = reItem.PresetDiscountCode,
                    OrderNo = reItem.OrderNo,
                    Qty = -1 * (reItem.Qty - reItem.PaidQty),
                    OrderOperator = command.OpName,
                    SpecialOrder = ("Transfer to table: " + command.TargetTableNo),
                    VoidFlag = true,
                    SentToKitchen = false,
                    SIDNo = reItem.IDNo,                    
                    OtherChargeItem = reItem.OtherChargeItem,
                    BatchNumber = reItem.BatchNumber,
                    CreateAt = ndt,
                    BuzUpdateAt = ndt,
                    CategoryCode = reItem.CategoryCode,
                    SourceIdNo = reItem.IDNo,
                    TareWeight = reItem.TareWeight,
                    SourceSerialNo = reItem.SerialNo
                };

                clction.SerialNo = Guid.NewGuid().ToString();
                // A top-level original (no parent serial, or parent equal to itself) makes the new
                // line its own parent. A child keeps the original's parent serial and parent item
                // code.
                if (string.IsNullOrWhiteSpace(reItem.ParentSerialNo) || reItem.ParentSerialNo == reItem.SerialNo)
                {
                    clction.ParentSerialNo = clction.SerialNo;
                    clction.ParentItemCode = null;
                }
                else
                {
                    clction.ParentSerialNo = reItem.ParentSerialNo;
                    clction.ParentItemCode = reItem.ParentItemCode;
                }


                // The negative line takes the next source IDNo and OrderIndex and is added to the
                // source as New, which makes the save loop insert it.
                clction.IDNo = maxSouTaINDo;
                clction.OrderIndex = maxSouINDo;
                clction.MarkNew();
                souceOrder.AddItem(clction);


                // The target copy starts as a mapped clone of the negative line, then has its
                // order, quantity, serial, numbering and pending fields overwritten.
                var item = clction.Mapper<OrderItem, OrderItem>();
                item.SpecialOrder = "Transfer from table: " + souceOrder.TableNo;
                item.VoidFlag = false;
                item.SentToKitchen = false;                
                item.OrderNo = tarOrder.OrderNo;                
                item.SourceSerialNo = reItem.SerialNo;

                item.SerialNo = Guid.NewGuid().ToString();
                // For a child item the target copy still points at the source parent's serial
                // here. The loop after the main loop re-points it when that parent was moved too.
                if (string.IsNullOrWhiteSpace(reItem.ParentSerialNo) || reItem.ParentSerialNo == reItem.SerialNo)
                {
                    item.ParentSerialNo = item.SerialNo;
                    item.ParentItemCode = null;
                }
                else
                {
                    item.ParentSerialNo = reItem.ParentSerialNo;
                    item.ParentItemCode = reItem.ParentItemCode;
                }

                // Negating the negative line restores the unpaid quantity. For the example above
                // this gives 2 in the target.
                item.Qty = -1 * clction.Qty;
                item.IDNo = maxTarINDo;
                item.OrderIndex = maxTarTmpINDo;                
                item.CreateAt = ndt;
                item.BuzUpdateAt = ndt;
                item.OnlineItemId = null;
                item.WasteInfo = reItem.WasteInfo;
                item.OrderFrequency = reItem.OrderFrequency;
                item.ItemFrequency = reItem.ItemFrequency;
                item.PendingEndAt = reItem.PendingEndAt;
                // PendingFlag is copied from the original before the Move flag is set on it below.
                // Swapping these steps would give the target copy the Move flag.
                item.PendingFlag = reItem.PendingFlag;
                item.LastBatchNumber = reItem.LastBatchNumber;
                item.MarkNew();
                tarOrder.AddItem(item);



                reItem.PendingFlag = ItemPendingStatus.Move;
                clction.PendingFlag = ItemPendingStatus.Move;

                // Dictionary.Add throws on a repeated key. The keys are fresh counter values, so
                // they are unique within one call.
                tarToSouINDoMap.Add(item.IDNo, reItem.IDNo);
                souNewToSouINDoMap.Add(clction.IDNo, clction.SourceIdNo);
            }


            // Any target item whose parent serial equals the SourceSerialNo of another target item
            // is re-pointed to that item's new serial. Parents that were not moved leave the child
            // pointing at the source serial.
            foreach (var targetNewOrderItem in tarOrder.OrderItems)
            {
                if (!string.IsNullOrWhiteSpace(targetNewOrderItem.ParentSerialNo) && targetNewOrderItem.SerialNo != targetNewOrderItem.ParentSerialNo)
                {
                    //目标订单只有子项 则设置父子关联关系
                    var findtarParentItem = tarOrder.OrderItems.FirstOrDefault(x => x.SourceSerialNo == targetNewOrderItem.ParentSerialNo);
                    if (findtarParentItem != null)
                    {
                        targetNewOrderItem.ParentSerialNo = findtarParentItem.SerialNo;
                    }
                }
            }



            // PendingOrder on each side is recalculated: true only while some non-void item is
            // still in Pending state.
            var firstpendingOrderItem= souceOrder.OrderItems.FirstOrDefault(x => (x.VoidFlag == false && x.PendingFlag==ItemPendingStatus.Pending));
            souceOrder.PendingOrder = firstpendingOrderItem == null ? false : true;
            var firsttarpendingOrderItem= tarOrder.OrderItems.FirstOrDefault(x => (x.VoidFlag == false && x.PendingFlag==ItemPendingStatus.Pending));
            tarOrder.PendingOrder = firsttarpendingOrderItem == null ? false : true;

            // Draft rows for the moved IDNos are deleted from the source's draft. The whole draft
            // head is deleted once every source item is Rejected or Moved, which also holds for an
            // empty item list.
            var itemids = command.Items.Select(x => x.IDNo.ToString());
            this.OrderItemDraftRepository.RemoveByIds(itemids, command.OrderNo);

            var allremove = souceOrder.OrderItems.All(x => x.PendingFlag == ItemPendingStatus.Reject || x.PendingFlag == ItemPendingStatus.Move);
            if (allremove)
            {
                this.OrderHeadDraftRepository.RemoveById(command.OrderNo);
            }
            // SplitBill is set before CalcAmount, so the recalculation treats the source as split.
            souceOrder.SplitBill = true;
            souceOrder.CalcAmount(command, feeChargeCalculatePolicy);

            // A source that still has normal items is closed only when its amount is covered and
            // it has no zero item. A source with none left is closed unconditionally. In both
            // cases a zero Amount hands the booking over to the target.
            if ((souceOrder.hasNormalItem()))
            {
                if (souceOrder.JudgeOrderIsPaidByAmount()&& !souceOrder.hasZeroItem())
                {
                    souceOrder.Credit = true;
                    souceOrder.CheckoutCompleteTime = DateUtils.LocalTime;
                    if (souceOrder.Amount == 0)
                    {
                        if (!string.IsNullOrEmpty(souceOrder.BookingNo))
                        {
                            tarOrder.BookingNo = souceOrder.BookingNo;
                            souceOrder.BookingNo = string.Empty;
                        }
                    }
                }
            }
            else
            {
                souceOrder.Credit = true;
                souceOrder.CheckoutCompleteTime = DateUtils.LocalTime;
                if (souceOrder.Amount == 0)
                {
                    if (!string.IsNullOrEmpty(souceOrder.BookingNo))
                    {
                        tarOrder.BookingNo = souceOrder.BookingNo;
                        souceOrder.BookingNo = string.Empty;
                    }
                }
            }


            souceOrder.MarkDirty();
            // The target's amounts are calculated only after all copies are added and relinked, so
            // its totals include every moved item.
            tarOrder.CalcAmount(command, feeChargeCalculatePolicy);

            using (var unitOfWork = new UnitOfWork())
            {
                // Inside the unit of work the source head is updated first. New source items are
                // added, and dirty ones are updated keyed by SIDNo. A dirty item without a
                // positive SIDNo throws ArgumentException before Complete.
                OrderHeadRepository.UpdateById(souceOrder, souceOrder.OrderNo);

                foreach (var orderItem in souceOrder.OrderItems)
                {
                    if (orderItem.IsNew())
                    {
                        OrderItemRepository.Add(orderItem);
                    }
                    else if (orderItem.IsDirty())
                    {

                        if(orderItem.SIDNo <=0)
                        {
                            throw new ArgumentException();
                        }
                        OrderItemRepository.UpdateById(orderItem, orderItem.SIDNo.ToString(), true, souceOrder.OrderNo);
                    }
                }

                // A new target head is added along with a PushProcess row, and an existing one is
                // updated. Only target items marked New are inserted.
                if (tarOrder.IsNew())
                {
                    OrderHeadRepository.Add(tarOrder);

                    var push = new PushProcess();
                    push.OrderNo = tarOrder.OrderNo;
                    PushProcessRepository.Add(push);
                }
                else
                {
                    OrderHeadRepository.UpdateById(tarOrder, tarOrder.OrderNo);
                }

                foreach (var orderItem in tarOrder.OrderItems)
                {
                    if (orderItem.IsNew())
                    {
                        OrderItemRepository.Add(orderItem);
                    }
                }

                unitOfWork.Complete();
            }

            return new Tuple<OrderHead, OrderHead>(souceOrder, tarOrder);

        }

        private void SyncDelDraftItem(OrderItem orderItem)
        {
        }

        /// <summary>
        /// Settles a payment on an order. CheckOutCheck validates it and changes the loaded head
        /// and the command's payment lines. This method then assigns an invoice number if needed
        /// and writes the paid info, payment rows, discount rows and member balances in one unit of
        /// work.
        /// </summary>
        public OrderHead CheckOut(PayCommand payCommand, bool splitCheckOut, bool autoPrintInvoice, string invoiceInitial)
        {
            var orderHead = CheckOutCheck(payCommand, splitCheckOut);

            // An invoice number is taken only for a fully credited order with auto-print on and no
            // existing number. The first six characters of the order number go to GetNextInvoiceNo
            // as its second argument.
            if (orderHead.Credit && autoPrintInvoice && string.IsNullOrEmpty(orderHead.InvoiceNo))
            {
                var dt = orderHead.OrderNo.Substring(0, 6);
                orderHead.InvoiceNo = OrderHeadRepository.GetNextInvoiceNo(invoiceInitial, dt);
            }


            using (var unitOfWork = new UnitOfWork())
            {
                // Guest details are saved only when GuestId is present. CustomerName is
                // overwritten only when it is also non-null.
                if (payCommand.GuestId != null)
                {
                    orderHead.GuestId = payCommand.GuestId;
                    if (payCommand.CustomerName != null)
                    {
                        orderHead.CustomerName = payCommand.CustomerName;
                    }
                    OrderHeadRepository.UpdateGuestInfo(orderHead);
                }

                // Everything below depends on UpdatePaidInfo reporting success. When it fails,
                // Complete is still called, but no payment or discount rows are added.
                if (OrderHeadRepository.UpdatePaidInfo(orderHead))
                {
                    // Table-usage sync is queued only once the order is fully credited.
                    if(orderHead.Credit)
                    {
                        this.SyncBusDataTableService.addTableUsedSyncBusData(orderHead);
                    }
                    OrderItemRepository.UpdateItemPaidInfo(orderHead.OrderItems);
                    this.SyncBusDataTableService.addOrderSyncBusData(orderHead);

                    if (!string.IsNullOrEmpty(orderHead.BookingNo))
                    {
                        var booking = BookingRepository.GetBookingTableByBookNo(orderHead.BookingNo);
                        booking.Arrived = true;
                        booking.OrderNo = orderHead.OrderNo;
                        booking.Credit = orderHead.Credit;

                        BookingRepository.UpdateById(booking, booking.BookingNo);
                        this.SyncChangeDataTableService.addBookingSyncChangeData(booking.BookingNo);
                    }

                    // New receipt IDNos continue from the count of existing rows. Example: two
                    // stored receipts make the next rows 3 and 4.
                    int maxId = 0;
                    var orderAccts = RecvAcctRepository.ListByParentId(orderHead.OrderNo);
                    if (orderAccts != null)
                    {
                        maxId = orderAccts.Count();
                    }

                    // The loop includes the PLEDGE, ROUNDING and CASH change lines that
                    // CheckOutCheck appended to PaymentItems. Lines paid "Pay at Counter" are
                    // skipped and get no receipt row.
                    foreach (var payAcctItem in payCommand.PaymentItems)
                    {
                        if (payAcctItem.PayBy != "Pay at Counter")
                        {
                            maxId++;

                            var recvAcct = new RecvAcct()
                            {
                                IDNo = maxId,
                                AccountDate = DateUtils.LocalTime,
                                MachineID = payCommand.MachineID,
                                OpName = payCommand.OpName,
                                OrderNo = payCommand.OrderNo,
                                PayBy = payAcctItem.PayBy,
                                GiftCardBalance = payAcctItem.GiftCardBalance,
                                GiftCardExpireDate = payAcctItem.GiftCardExpireDate,
                                PaidAmount = payAcctItem.PaidAmount,
                                Surcharge = payAcctItem.Surcharge,
                                SpecialCharge = payAcctItem.SpecialCharge,
                                Tips = payAcctItem.Tips,
                                Notes = payAcctItem.Notes,
                                PaymentFlag = payAcctItem.PaymentFlag,
                                PaymentActivityBuzId = payAcctItem.ChannelOrderId
                            };
                            RecvAcctRepository.Add(recvAcct);

                            // "ON ACCOUNT" receipts are also passed to the account sales service
                            // after they are added.
                            if (payAcctItem.PayBy == "ON ACCOUNT")
                            {
                                addAccountSales(orderHead, recvAcct);
                            }
                        }
                    }

                    var orderdiscounts = OrderDiscountsService.ListOrderDiscountsByOrderNo(orderHead.OrderNo);
                    IEnumerable<OrderDiscounts> odMembership = null;
                    IEnumerable<OrderDiscounts> odVoucher = null;
                    if (orderdiscounts != null && orderdiscounts.Any())
                    {
                        odMembership = orderdiscounts.Where(x => x.DiscountType == "POINT");
                        odVoucher = orderdiscounts.Where(x => x.DiscountType == "VOUCHER");

                    }



                    // A POINT discount row is added when the head has points in use in this
                    // payment, numbered one above the highest existing discount IDNo.
                    var maxId1 = this.OrderDiscountsService.GetMaxIDNo(orderHead.OrderNo);

                    if (orderHead.CurrentPoints > 0)
                    {
                        var od = new OrderDiscounts()
                        {
                            IDNo = (maxId1 + 1),
                            OrderDate = DateUtils.LocalTime,
                            OrderNo = payCommand.OrderNo,
                            DiscountType = "POINT",
                            PointsUsed = orderHead.CurrentPoints,
                            Amount = orderHead.CurrentPointsAmount,
                            MemberCode = orderHead.MemberID,
                            DiscountFlag = 0
                        };
                        OrderDiscountsRepository.Add(od);

                        if (splitCheckOut)
                        {
                            //SplitCheckOut后，当前订单将变为全额支付的主订单，因此积分重置
                            ResetCurrentPoints(orderHead.OrderNo);
                        }
                    }


                    // The highest IDNo is read again so a voucher row added after a POINT row gets
                    // the next number instead of the same one.
                    maxId1 = this.OrderDiscountsService.GetMaxIDNo(orderHead.OrderNo);
                    var vid = orderHead.VoucherID;
                    // When no voucher row exists yet and the head carries a VoucherID, one is
                    // added. Amount is VoucherAmount if positive, otherwise VoucherDiscount, and
                    // Notes holds the same value as text.
                    if (odVoucher == null || !odVoucher.Any())
                    {
                        if (!string.IsNullOrEmpty(vid))
                        {
                            var odv = new OrderDiscounts()
                            {
                                IDNo = (maxId1 + 1),
                                OrderDate = DateUtils.LocalTime,
                                OrderNo = payCommand.OrderNo,
                                DiscountType = "VOUCHER",
                                VoucherID = vid,
                                MemberCode = orderHead.MemberID,
                                DiscountFlag = 0,
                                Amount = orderHead.VoucherAmount > 0 ? orderHead.VoucherAmount : orderHead.VoucherDiscount,
                                Notes = orderHead.VoucherAmount > 0 ? orderHead.VoucherAmount.ToString() : orderHead.VoucherDiscount.ToString()
                            };
                            OrderDiscountsRepository.Add(odv);
                        }
                    }
                    // When voucher rows already exist, a new one is added only if the latest by
                    // IDNo has DiscountFlag 1.
                    if (odVoucher != null && odVoucher.Any() && !string.IsNullOrEmpty(vid))
                    {
                        var ov = odVoucher.OrderByDescending(od => od.IDNo).FirstOrDefault();
                        if (ov.DiscountFlag == 1)
                        {
                            var odv = new OrderDiscounts()
                            {
                                IDNo = (maxId1 + 1),
                                OrderDate = DateUtils.LocalTime,
                                OrderNo = payCommand.OrderNo,
                                DiscountType = "VOUCHER",
                                VoucherID = vid,
                                MemberCode = orderHead.MemberID,
                                DiscountFlag = 0,
                                Amount = orderHead.VoucherAmount > 0 ? orderHead.VoucherAmount : orderHead.VoucherDiscount,
                                Notes = orderHead.VoucherAmount > 0 ? orderHead.VoucherAmount.ToString() : orderHead.VoucherDiscount.ToString()
                            };
                            OrderDiscountsRepository.Add(odv);
                        }
                    }

                    // The push flag is reset so the payment is pushed again.
                    PushProcessRepository.ResetPushFlag(orderHead.OrderNo, true);

                    // Member balances are recorded only for orders with a non-empty MemberID and a
                    // command that carries MemberInfo.
                    if (orderHead.MemberID != null && payCommand.MemberInfo != null && orderHead.MemberID != "")
                    {
                        RecordMemberInfo(orderHead, payCommand);
                    }
                }

                unitOfWork.Complete();
                return orderHead;
            }
        }

        /// <summary>
        /// Computes the member's point balance and stored-value balance after this order and saves
        /// both on the order head. Any exception is logged and swallowed, so a failure here never
        /// stops the surrounding CheckOut from completing its unit of work.
        /// </summary>
        public void RecordMemberInfo(OrderHead orderHead, PayCommand payCommand)
        {
            try
            {
                var info = payCommand.MemberInfo;
                if (info == null)
                {
                    return;
                }
                var vipReward = info.RewardRule;
                var orderPayments = RecvAcctService.ListByParentId(orderHead.OrderNo);


                // The starting balance is the member's points as supplied in the command.
                decimal currentPoints = info.Points;


                // Points spent on redeem items are summed from the in-memory items and subtracted
                // below.
                var redeems = orderHead.OrderItems.Where(x => x.RedeemItem)
                   .Sum(x => x.RedeemPoints);


                // Items are read again from the repository, and their menu items are fetched by
                // item code to find reward settings and multipliers.
                var orderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo);
                var menuItems = MenuItemService.ListByIds(orderItems.Select(oi => oi.ItemCode));
                decimal vipAmount = CalPointMultiplierAmount(orderItems, menuItems, orderHead, orderPayments);

                // Earned points are vipAmount × RewardPoint / IncomeAmount, minus redeemed points,
                // then truncated toward zero. Example: 100 points, vipAmount 45, 1 point per 10
                // earned and nothing redeemed gives 104.5, truncated to 104. A zero IncomeAmount
                // skips earning and avoids division by zero.
                if (vipReward != null && vipReward.IncomeAmount != 0)
                {
                    currentPoints += (vipAmount * (vipReward.RewardPoint / vipReward.IncomeAmount))
                    - orderHead.TotalRedeemPoints
                    - redeems;
                    currentPoints = Math.Truncate(currentPoints);
                }
                else
                {
                    currentPoints = currentPoints
                        - orderHead.TotalRedeemPoints
                        - redeems;
                    currentPoints = Math.Truncate(currentPoints);
                }

                // DEPOSIT receipts on this order are taken off the member's stored balance as
                // supplied in the command.
                var Deposits = orderPayments.Where(x => x.PayBy == "DEPOSIT").Sum(x => x.PaidAmount);
                var currentAmount = info.BalanceAmount - Deposits;

                //记录会员信息
                OrderHeadRepository.UpdateDepositAndPointsBalance(
                    orderHead.OrderNo,
                    currentAmount,
                    currentPoints);
            }
            catch (Exception exception)
            {
                LogHelper.Error("会员积分、余额记录异常", exception);
            }
        }

        /// <summary>
        /// Returns the spend that earns points. It is the sum of discounted line amounts times each
        /// menu item's multiplier, for reward-enabled non-redeem items, scaled down by the share of
        /// spend left after order-level deductions. Items whose code has no menu item are ignored.
        /// </summary>
        private decimal CalPointMultiplierAmount(IEnumerable<OrderItem> orderItems
            , IEnumerable<MenuItem> items
            , OrderHead orderhead
            , IEnumerable<RecvAcct> payments)
        {
            decimal totalOriginalPrice = 0;

            foreach (OrderItem orderItem in orderItems)
            {
                var matchMenuItem = items.FirstOrDefault(it => it.ItemCode == orderItem.ItemCode);
                if (matchMenuItem != null && matchMenuItem.EnableRewardPoints && !orderItem.RedeemItem)
                {
                    var rewardPointsMultiplier = matchMenuItem.PointsRedemptionMultiplier;

                    //未扣除优惠券的单项总和
                    totalOriginalPrice += orderItem.Price * (1 - orderItem.Discount / 100m) * orderItem.Qty * rewardPointsMultiplier;
                }
            }

            // The same eligible items are summed again without multipliers to get the base for the
            // deduction ratio. In the example this is 16.
            var totalcanReward =
                orderItems.Where(oi => (!oi.RedeemItem &&
                    items.FirstOrDefault(it => it.ItemCode == oi.ItemCode) != null &&
                    items.FirstOrDefault(it => it.ItemCode == oi.ItemCode).EnableRewardPoints))
                          .Sum(item => (item.Qty * item.Price * (1 - (item.Discount / 100m))));

            var otherdeduct = orderhead.RedeemPoints + orderhead.VoucherAmount + orderhead.DollarDiscount;//扣除积分、优惠券、折扣价总和

            if (totalcanReward != 0)
            {
                // The multiplied total is scaled by (eligible − deductions) / eligible. With
                // deductions of 4 in the example, 32 × 12/16 = 24. Zero eligible spend returns 0
                // rather than dividing by zero.
                totalOriginalPrice *= ((totalcanReward - otherdeduct) / totalcanReward);
            }
            else { totalOriginalPrice = 0; }

            return totalOriginalPrice;
        }

        /// <summary>
        /// Validates a payment and applies it to the loaded head in memory only. It adds synthetic
        /// pledge, rounding and change lines, accumulates tips and charges, checks the total
        /// against the amount due, sets Credit once the order is covered, and for split payments
        /// spreads paid quantity over items.
        /// </summary>
        public OrderHead CheckOutCheck(PayCommand payCommand, bool splitCheckOut)
        {
            OrderHead oldOrderHead;
            // A version mismatch throws, except for split checkout, which adopts the order's
            // current version and continues.
            if (!this.CheckOrderStatus(payCommand.OrderNo, payCommand.OrderVersion, payCommand.OpFrom, out oldOrderHead))
            {
                if (splitCheckOut)
                {
                    payCommand.OrderVersion = OrderVersionResolver.GetUpdateVersion(oldOrderHead);
                }
                else
                {
                    throw new ConflictException(QuokkaMessageType.OrderConflict);
                }
            }
            if (oldOrderHead == null)
            {
                throw new MessageException(QuokkaMessageType.OrderNotExist);
            }

            if (oldOrderHead.PaymentStatus == OrderPaymentStatusEnum.Paid)
            {
                throw new MessageException(QuokkaMessageType.OrderAlreadyPaid);
            }

            // Table-service orders must be paid from the same table when the command names one.
            if (oldOrderHead.BillKind == BillKindEnum.TableService)
            {
                if (payCommand.TableNo != null && oldOrderHead.TableNo != payCommand.TableNo)
                {
                    throw new MessageException(QuokkaMessageType.InvalidObject, "TableNo");
                }
            }

          

            decimal surcharge;
            // SalePaidAmount before this payment is kept so the proportional split below can
            // measure what this payment added.
            decimal paidAmount = oldOrderHead.SalePaidAmount;

            // The caller's own line count is taken before synthetic lines are appended. The
            // pledge-used rule below needs it to be zero.
            int payAcctItemCount = payCommand.PaymentItems.Count();
            // The lines appended here become receipt rows in CheckOut. Rounding and change are
            // negated, so a change of 5 becomes a CASH line of −5.
            if (payCommand.PledgeAmount != 0)
            {
                payCommand.PaymentItems.Add(new PayAcctItem()
                {
                    PaidAmount = payCommand.PledgeAmount,
                    PayBy = "PLEDGE",
                    PaymentFlag = RecvAcctPaymentFlagEnum.PledgeCharged
                });
            }

            if (payCommand.RoundingAmount != 0)
            {
                payCommand.PaymentItems.Add(new PayAcctItem()
                {
                    PaidAmount = payCommand.RoundingAmount * -1,
                    PayBy = "ROUNDING"
                });
            }

            if (payCommand.ChangeAmount != 0)
            {
                payCommand.PaymentItems.Add(new PayAcctItem()
                {
                    PaidAmount = payCommand.ChangeAmount * -1,
                    PayBy = "CASH",
                    PaymentFlag = RecvAcctPaymentFlagEnum.Change
                });
            }

            if (payCommand.Tips != 0)
            {
                oldOrderHead.Tips = oldOrderHead.Tips + payCommand.Tips;
                oldOrderHead.BuzUpdateAt = DateUtils.LocalTime;
            }

            // Surcharge and special charge from all payment lines are added to the head, and
            // BuzUpdateAt moves only when the sum is non-zero.
            surcharge = payCommand.PaymentItems.Sum(x => x.Surcharge);
            if (surcharge != 0)
            {
                oldOrderHead.Surcharge = oldOrderHead.Surcharge + surcharge;
                oldOrderHead.BuzUpdateAt = DateUtils.LocalTime;
            }

            var ds = payCommand.PaymentItems.Sum(x => x.SpecialCharge);
            if (ds != 0)
            {
                oldOrderHead.SpecialCharge = oldOrderHead.SpecialCharge + ds;
                oldOrderHead.BuzUpdateAt = DateUtils.LocalTime;
            }

            // Example: total due 50, cash tendered 60 and change 10 add 60 + (−10) = 50 to
            // PaidAmount.
            oldOrderHead.PaidAmount = oldOrderHead.PaidAmount + payCommand.PaymentItems.Sum(x => x.PaidAmount);

            string errorMsg;

            // Overpayment of at least 0.009 is accepted in two cases. One is a pledge-only payment
            // where the excess fits in the pledge; a negative PLEDGE used line is then appended,
            // after PaidAmount was already summed. The other is a non-online order where the
            // excess equals the stored points amount. Otherwise the difference is reported.
            if (oldOrderHead.PaidAmount - oldOrderHead.FullTotalAmount >= 0.009m)
            {
                if (payCommand.PledgeAmount > 0 && (oldOrderHead.PaidAmount - oldOrderHead.FullTotalAmount) <= payCommand.PledgeAmount && payAcctItemCount == 0)
                {
                    payCommand.PaymentItems.Add(new PayAcctItem()
                    {
                        PaidAmount = oldOrderHead.FullTotalAmount - oldOrderHead.PaidAmount,
                        PayBy = "PLEDGE",
                        PaymentFlag = RecvAcctPaymentFlagEnum.PledgeUsed
                    });
                }
                else if (!oldOrderHead.isFromOnline())
                {
                    var pointsAmount = OrderDiscountsService.GetActualPointsAmount(oldOrderHead.OrderNo);
                    if (oldOrderHead.PaidAmount - oldOrderHead.FullTotalAmount != pointsAmount)
                    {
                        throw new MessageException(QuokkaMessageType.PleaseAddPaymentTransaction, (oldOrderHead.PaidAmount - oldOrderHead.FullTotalAmount).ToString());
                    }
                }
            }


            // Underpayment on a full checkout throws only in Production and only for orders not
            // from online. Other environments let it through.
            if (StaticConfig.Environment == RunEnvironmentTypeEnum.Production && splitCheckOut == false && (oldOrderHead.PaidAmount - oldOrderHead.FullTotalAmount) < 0 && !oldOrderHead.isFromOnline())
            {
                throw new MessageException("支付金额不正确,应支付总额:" + oldOrderHead.FullTotalAmount.ToString() + ",实际支付总额:" + oldOrderHead.PaidAmount.ToString());
            }

            oldOrderHead.ActualPointsAmount = this.OrderDiscountsService.GetActualPointsAmount(oldOrderHead.OrderNo);
            if (!oldOrderHead.Validate(out errorMsg))
            {
                throw new MessageException(errorMsg);
            }

            // Counter payments count toward the checks above but are then taken back out of
            // surcharge, special charge and PaidAmount, so the stored totals leave them out.
            var onctpayments = payCommand.PaymentItems.Where(n => n.CounterPayment == true);

            surcharge = onctpayments.Sum(x => x.Surcharge);
            if (surcharge != 0)
            {
                oldOrderHead.Surcharge = oldOrderHead.Surcharge - surcharge;
                oldOrderHead.BuzUpdateAt = DateUtils.LocalTime;
            }

            ds = onctpayments.Sum(x => x.SpecialCharge);
            if (ds != 0)
            {
                oldOrderHead.SpecialCharge = oldOrderHead.SpecialCharge - ds;
                oldOrderHead.BuzUpdateAt = DateUtils.LocalTime;
            }
            oldOrderHead.PaidAmount = oldOrderHead.PaidAmount - onctpayments.Sum(x => x.PaidAmount);

            // Credit and the completion time are set only when the paid amount covers the order.
            if (oldOrderHead.JudgeOrderIsPaidByAmount())
            {
                oldOrderHead.Credit = true;
                oldOrderHead.CheckoutCompleteTime = DateUtils.LocalTime;

            }

            // For split checkout with a positive sale total, paid quantity is added to items.
            // payCommand must then be a SplitPayCommand, otherwise the cast throws.
            if (splitCheckOut && oldOrderHead.SaleTotalAmount > 0)
            {
                decimal salePaidAmount = oldOrderHead.SalePaidAmount;//原有已支付金额,若存在折扣、赠送等金额，则原有存在支付金额部分，可以Split 处理结清

                var cmdItems = ((SplitPayCommand)payCommand).Items ?? new List<PayOrderItem>();
                if (!cmdItems.Any())
                {
                    // With no item list, each non-void item gets paid quantity in proportion to
                    // what this payment added. Example: sale total 100, paid before 40, now 70
                    // gives 0.3, so Qty 2 gets 0.6, capped at the unpaid remainder and never below
                    // 0.
                    var percentage = (salePaidAmount - paidAmount) / oldOrderHead.SaleTotalAmount;
                    foreach (var item in oldOrderHead.OrderItems)
                    {
                        if (item.VoidFlag)
                        {
                            continue;
                        }

                        var cmdItem = new PayOrderItem()
                        {
                            IDNo = item.IDNo,
                            ItemCode = item.ItemCode
                        };
                        cmdItem.PaidQty = percentage * item.Qty;
                        if (cmdItem.PaidQty > (item.Qty - item.PaidQty))
                        {
                            cmdItem.PaidQty = item.Qty - item.PaidQty;
                        }
                        else if (cmdItem.PaidQty < 0)
                        {
                            cmdItem.PaidQty = 0;
                        }

                        cmdItems.Add(cmdItem);
                    }
                }

                // Each line is matched by IDNo and ItemCode. Paid quantity is added, checked
                // against Qty before rounding to six decimals, and the item is marked Dirty.
                // Unmatched lines throw unless their ItemCode is "----", and those are ignored.
                foreach (var cmdItem in cmdItems)
                {
                    var item = oldOrderHead.OrderItems.FirstOrDefault(x => x.IDNo == cmdItem.IDNo && x.ItemCode == cmdItem.ItemCode);

                    if (item != null)
                    {
                        item.PaidQty = item.PaidQty + cmdItem.PaidQty;
                        if (item.PaidQty > item.Qty)
                        {
                            throw new MessageException(QuokkaMessageType.InvalidObject, "Paid Qty");
                        }
                        item.PaidQty = Math.Round(item.PaidQty, 6);
                        item.MarkDirty();
                    }
                    else if (!cmdItem.ItemCode.Equals("----"))
                    {
                        throw new MessageException(QuokkaMessageType.InvalidObject, string.Format("IDNo:{0},ItemCode:{1}", cmdItem.IDNo, cmdItem.ItemCode));
                    }

                }
            }

            return oldOrderHead;
        }

        /// <summary>
        /// Always loads the current head into the out parameter, whatever the result. Online
        /// operations on an order registered as online, and every channel operation, pass without a
        /// version check. Everything else is decided by OrderVersionResolver.VersionCompare.
        /// </summary>
        private bool CheckOrderStatus(string orderNo, string preVersion, SourceKindEnum opFrom , out OrderHead oldOrderHead)
        {
            oldOrderHead = GetOrderByOrderNo(orderNo);


            if ((this.OnlineOrderReceiverService.SelectOnlineOrderByOrderNo(orderNo) != null
                    && opFrom == SourceKindEnum.ONLINE)
                || opFrom == SourceKindEnum.CHANNEL)
            {
                return true;
            }

            return OrderVersionResolver.VersionCompare(oldOrderHead, preVersion);
        }

        /// <summary>
        /// The following methods pass their arguments straight to a repository and return its
        /// result unchanged.
        /// </summary>
        public IEnumerable<OrderHead> SearchOrders(OrderSearchField searchField)
        {
            return OrderHeadRepository.SearchOrders(searchField);
        }

        public IEnumerable<OrderHead> ListAllNotPaidOrders(DateTime startTime, BillKindEnum billKind)
        {
            return OrderHeadRepository.ListAllNotPaidOrders(startTime, billKind);
        }

        public bool UpdateOrderPrinted(string orderNo)
        {
            return OrderHeadRepository.UpdateOrderPrinted(orderNo);
        }

        /// <summary>
        /// Returns the stored invoice number if there is one. Otherwise it takes the next number
        /// and saves it. An empty string means either the order was not found or the save did not
        /// succeed.
        /// </summary>
        public string InitOrderInvoiceCode(string orderNo, string invoiceInitial)
        {
            var order = OrderHeadRepository.GetById(orderNo);
            if (order == null)
            {
                return "";
            }

            if (string.IsNullOrWhiteSpace(order.InvoiceNo))
            {
                var dt = orderNo.Substring(0, 6);
                var invoiceCode = OrderHeadRepository.GetNextInvoiceNo(invoiceInitial, dt);
                if (OrderHeadRepository.UpdateOrderInvoiceCode(orderNo, invoiceCode))
                {
                    return invoiceCode;
                }
            }
            else
            {
                return order.InvoiceNo;
            }

            return "";
        }

        /// <summary>
        /// Called from CheckOut for each "ON ACCOUNT" receipt.
        /// </summary>
        public void addAccountSales(OrderHead orderHead, RecvAcct recvAcct)
        {
            this.AccountSalesService.AddAccountSales(orderHead, recvAcct);
        }

        /// <summary>
        /// The sync entry is queued with a head that carries only OrderNo, before the update runs,
        /// and it is queued whether or not the update succeeds.
        /// </summary>
        public bool UpdateOrderCredit(string orderNo, bool isCredit)
        {

            this.SyncBusDataTableService.addOrderSyncBusData(new OrderHead() { OrderNo = orderNo });

            return OrderHeadRepository.UpdateOrderCredit(orderNo, isCredit);
        }

        /// <summary>
        /// Subtracts a refund from the order's stored totals. When no GST amount is given, GST is
        /// derived from the gross amount and the order's rate as amount × (1 − 1/(1 + rate/100)),
        /// then money-rounded. Example: 110 at 10% gives 110 × (1 − 1/1.1) = 10.
        /// </summary>
        public bool SubstractOrderPaidAmount(string orderNo, decimal subPaidAmount, decimal? subGst, decimal subSurcharge, decimal subTips, DateTime buzUpdateAt, decimal subSpecialCharge)
        {
            decimal tempSubPaidAmount;
            if (subGst == null)
            {
                OrderHead order = OrderHeadRepository.GetById(orderNo);
                tempSubPaidAmount = subPaidAmount * (1 - (1 / (1 + (order.CurrentGSTRate / 100))));
                tempSubPaidAmount = DigitHelper.MoneyRounding(tempSubPaidAmount);
            }
            else
            {
                tempSubPaidAmount = subGst.Value;
            }
            return OrderHeadRepository.SubstractOrderPaidAmount(orderNo, subPaidAmount, subSurcharge, subTips, tempSubPaidAmount, buzUpdateAt, subSpecialCharge);
        }

        public bool UpdateCheckListPrinted(string orderNo, string IDStr)
        {
            return OrderItemRepository.UpdateCheckListPrinted(orderNo, IDStr);
        }

        public bool UpdateOrderItemPrinted(string orderNo, string IDStr)
        {
            return OrderItemRepository.UpdateOrderItemPrinted(orderNo, IDStr);
        }

        public IEnumerable<MerOrderNoVO> ListAllMerchantNotPointsUploadedOrderNo(DateTime startTime, DateTime endTime)
        {
            return this.OrderHeadRepository.ListAllMerchantNotPointsUploadedOrderNo(startTime, endTime);
        }

        public IEnumerable<OrderHead> ListOrdersAfterSpecialTime(DateTime time)
        {
            return this.OrderHeadRepository.ListOrdersAfterSpecialTime(time);
        }

        public bool UpdateOrderPointsUploaded(string orderNo)
        {
            return OrderHeadRepository.UpdateOrderPointsUploaded(orderNo);
        }

        public OrderHead GetOrderByOrderNoWithNoItem(string orderNo)
        {
            return OrderHeadRepository.GetById(orderNo);
        }

        public IEnumerable<OrderHead> ListOrderHByBookingNos(string bookingNos)
        {
            return OrderHeadRepository.ListOrderHByBookingNos(bookingNos);
        }

        /// <summary>
        /// Applies an online payment. PaidAmount becomes paidAmount plus surcharge. When the paid
        /// info saves and there is money or every item is void, existing receipts are replaced by
        /// an ONLINE row and a DEPOSIT row. Example: paid 50, balance deduction 20 and surcharge 1
        /// give an ONLINE row of 31 and a DEPOSIT row of 20.
        /// </summary>
        public OrderHead OnlineOrderCheckOut(string orderNo, decimal paidAmount, decimal balanceDeduction, decimal surcharge, bool credit, bool autoPrintInvoice, string invoiceInitial)
        {
            var orderHead = GetOrderByOrderNo(orderNo);
            orderHead.PaidAmount = paidAmount + surcharge;
            orderHead.Surcharge = surcharge;
            orderHead.Credit = credit;
            if (orderHead.Credit && autoPrintInvoice && string.IsNullOrEmpty(orderHead.InvoiceNo))
            {
                var dt = orderHead.OrderNo.Substring(0, 6);
                orderHead.InvoiceNo = OrderHeadRepository.GetNextInvoiceNo(invoiceInitial, dt);
            }

            using (var unitOfWork = new UnitOfWork())
            {
                if (OrderHeadRepository.UpdatePaidInfo(orderHead))
                {
                    // An order whose items are all void (or that has no items) clears its receipts
                    // even with no money, but gets no new rows and no push reset.
                    if (paidAmount > 0 || balanceDeduction > 0 || orderHead.OrderItems.All(n => n.VoidFlag))
                    {
                        var delPayment = this.RecvAcctService.RemoveOrderPayment(orderNo);
                        OrderItemRepository.UpdateItemPaidInfo(orderHead.OrderItems);
                        this.SyncBusDataTableService.addOrderSyncBusData(orderHead);

                        // Numbering counts the receipts left after RemoveOrderPayment, so the new
                        // rows continue from that count.
                        int maxId = 0;
                        var orderAccts = RecvAcctRepository.ListByParentId(orderHead.OrderNo);
                        if (orderAccts != null)
                        {
                            maxId = orderAccts.Count();
                        }

                        if (paidAmount > 0)
                        {
                            maxId++;
                            var recvAcct = new RecvAcct()
                            {
                                IDNo = maxId,
                                AccountDate = DateUtils.LocalTime,
                                MachineID = "Online",
                                OpName = "Ralvario",
                                OrderNo = orderHead.OrderNo,
                                PayBy = "ONLINE",
                                GiftCardBalance = 0,
                                PaidAmount = paidAmount-balanceDeduction+surcharge,
                                Surcharge = surcharge,
                                PaymentFlag = RecvAcctPaymentFlagEnum.News
                            };
                            RecvAcctRepository.Add(recvAcct);
                        }

                        if (balanceDeduction > 0)
                        {
                            maxId++;
                            var recvAcct = new RecvAcct()
                            {
                                IDNo = maxId,
                                AccountDate = DateUtils.LocalTime,
                                MachineID = "Online",
                                OpName = "Ralvario",
                                OrderNo = orderHead.OrderNo,
                                PayBy = "DEPOSIT",
                                GiftCardBalance = 0,
                                PaidAmount = balanceDeduction,
                                Surcharge = 0,
                                PaymentFlag = RecvAcctPaymentFlagEnum.News
                            };
                            RecvAcctRepository.Add(recvAcct);
                        }

                        if (paidAmount > 0 || balanceDeduction > 0)
                        {
                            PushProcessRepository.ResetPushFlag(orderHead.OrderNo, true);
                        }
                    }
                }
                unitOfWork.Complete();
                return orderHead;
            }
        }

        /// <summary>
        /// The argument is looked up as an online order id. The mapped order number then loads the
        /// full order, and a missing mapping returns null.
        /// </summary>
        public OrderHead OrderHeadByOnlineOrderId(string orderNo)
        {
            var onlineOrder = this.OnlineOrderReceiverService.SelectOnlineOrderByOnlineOrderId(orderNo);
            if (onlineOrder == null)
            {
                return null;
            }
            return GetOrderByOrderNo(onlineOrder.OrderNo);
        }

        public bool VoidAllOrderItems(string orderNo)
        {
            var orderHead = GetOrderByOrderNo(orderNo);

            orderHead.Amount = 0;
            orderHead.PaidAmount = 0;
            return true;
        }

        public bool UpdateCourseOrderItemPrinted(string orderNo, string IDStr)
        {
            return OrderItemRepository.UpdateCourseOrderItemPrinted(orderNo, IDStr);
        }

        /// <summary>
        /// Reverses every receipt on an order. PaidAmount is set back to the order Amount and
        /// surcharge to zero, and each existing row gets a matching row with negated amounts,
        /// numbered after the current count.
        /// </summary>
        public bool ReturnRecvAcct(PayCommand payCommand)
        {
           
            var orderHead = GetOrderByOrderNo(payCommand.OrderNo);

            using (var unitOfWork = new UnitOfWork())
            {
                orderHead.PaidAmount = orderHead.Amount;
                orderHead.Surcharge = 0;

                bool updateorderhead = OrderHeadRepository.UpdatePaidInfo(orderHead);
                // The sync entry is queued whether or not UpdatePaidInfo succeeds.
                this.SyncBusDataTableService.addOrderSyncBusData(orderHead);
                if (updateorderhead)
                {
                    int maxId = 0;
                    var orderAccts = RecvAcctRepository.ListByParentId(payCommand.OrderNo);
                    if (orderAccts != null)
                        maxId = orderAccts.Count();

                    // When the existing receipts sum to zero or less, it returns true without
                    // adding reversals, before unitOfWork.Complete is reached.
                    if (orderAccts.Select(n => n.PaidAmount).Sum() <= 0)
                    {
                        return true;
                    }

                    foreach (var recv in orderAccts)
                    {
                        maxId++;
                        var recvAcct = new RecvAcct()
                        {
                            IDNo = maxId,
                            AccountDate = DateTime.Now,
                            MachineID = payCommand.MachineID,
                            OpName = payCommand.OpName,
                            OrderNo = payCommand.OrderNo,
                            PayBy = recv.PayBy,
                            GiftCardBalance = 0.0m - recv.GiftCardBalance,
                            GiftCardExpireDate = recv.GiftCardExpireDate,
                            PaidAmount = 0.0m - recv.PaidAmount,
                            Surcharge = 0.0m - recv.Surcharge,
                            Tips = 0.0m - recv.Tips,
                            Notes = recv.Notes,
                            PaymentFlag = recv.PaymentFlag
                        };
                        RecvAcctRepository.Add(recvAcct);
                    }

                    PushProcessRepository.ResetPushFlag(orderHead.OrderNo, true);
                    unitOfWork.Complete();
                }
            }

            return true;
        }

        public IEnumerable<OrderHead> GetOrderByOrderNoListWithNoItem(List<string> orderNoList)
        {
            return OrderHeadRepository.ListByIds(orderNoList);
        }

        /// <summary>
        /// Looks up a team's order by team number and start time. Items and parent relations are
        /// loaded only when withItem is set.
        /// </summary>
        public OrderHead GerOrderByTeamNo(DateTime orderStartTime, string teamNo, bool withItem = false)
        {
            OrderHead orderHead = OrderHeadRepository.GerOrderByTeamNo(orderStartTime, teamNo);
            if (orderHead != null)
            {
                if (withItem)
                {
                    orderHead.OrderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                    OrderItemRelationBuilder.ResetParentLevelIDNo(orderHead.OrderItems);
                }
            }
            return orderHead;
        }

        /// <summary>
        /// Team counterpart of GetUnpaidLasteastOrderNo: it keeps the newest unpaid head among the
        /// team's unpaid orders and optionally loads its items.
        /// </summary>
        public OrderHead GetUpaidLasteastOrdersByTeamNo(DateTime orderStartTime, string teamNo, bool withItem = false)
        {
            OrderHead orderHead = OrderHeadRepository.GerUnpaidOrdersByTeamNo(orderStartTime, teamNo)
                .Where(x => x.PaymentStatus != OrderPaymentStatusEnum.Paid)
                .OrderByDescending((x) => x.OrderDate).FirstOrDefault()
                ;
            if (orderHead != null)
            {
                if (withItem)
                {
                    orderHead.OrderItems = OrderItemRepository.ListByParentId(orderHead.OrderNo).ToList();
                    OrderItemRelationBuilder.ResetParentLevelIDNo(orderHead.OrderItems);
                }
                return orderHead;
            }
            return null;
        }

        /// <summary>
        /// Records a refund receipt and subtracts it from the order in one unit of work. The refund
        /// row's PaidAmount is negated before being passed on. A null RefundGst stays null after
        /// negation, so GST is derived from the order's rate. Surcharge and special charge are
        /// passed as absolute values.
        /// </summary>
        public BooleanResult OrderRefund(RecvAcct refundRecvAcct, bool changeCredit)
        {
            bool result = false;
            using (var unitOfWork = new UnitOfWork())
            {
                var addRefundRecvAcct = this.RecvAcctService.Add(refundRecvAcct);
                if (addRefundRecvAcct.Result)
                {
                    var accountDate = refundRecvAcct.AccountDate;
                    result = SubstractOrderPaidAmount(refundRecvAcct.OrderNo, -1 * refundRecvAcct.PaidAmount, -refundRecvAcct.RefundGst, Math.Abs(refundRecvAcct.Surcharge), 0, accountDate, Math.Abs(refundRecvAcct.SpecialCharge));
                    // Credit is cleared only when the subtraction succeeded and the caller asked
                    // for it. A failed credit update turns the whole result false.
                    if (result && changeCredit)
                    {
                        result = UpdateOrderCredit(refundRecvAcct.OrderNo, false);
                    }
                    PushProcessRepository.ResetPushFlag(refundRecvAcct.OrderNo, false);
                }
                // Complete runs only for a true result, so a failed subtraction or credit update
                // leaves the refund row uncommitted.
                if (result)
                {
                    unitOfWork.Complete();
                }
            }
            return BooleanResult.Value(result);
        }

        public bool UpdateOrderNotifyStatus(string orderNo, OrderNotifyStatus status)
        {
            return OrderHeadRepository.UpdateOrderNotifyStatus(orderNo, status);
        }

        public void UpdateOrderCrmSeq(string orderNo, int crmSeq)
        {
            OrderHeadRepository.UpdateOrderCrmSeq(orderNo, crmSeq);
        }

        public IEnumerable<string> checkVoidItems(IEnumerable<string> orderNoList)
        {
            return OrderItemRepository.checkVoidItems(orderNoList);
        }

        public void UpdateOrderVoucher(string orderNo, string VoucherId, decimal VoucherDiscount, decimal VoucherAmount)
        {
            OrderHeadRepository.UpdateOrderVoucher(orderNo, VoucherId, VoucherDiscount, VoucherAmount);
        }

        /// <summary>
        /// Also called by CheckOut after a split checkout that used points.
        /// </summary>
        public void ResetCurrentPoints(string orderNo)
        {
            OrderHeadRepository.ResetCurrentPoints(orderNo);
        }

        public void UpdateAmount(string orderNo, decimal amount)
        {
            OrderHeadRepository.UpdateAmount(orderNo, amount);
        }

        /// <summary>
        /// Returns every order for a team, loading items and parent relations for each head when
        /// withItem is set. Count() enumerates the sequence once before the loop enumerates it
        /// again.
        /// </summary>
        public IEnumerable<OrderHead> GerOrdersByTeamNo(DateTime orderStartTime, string teamNo, bool withItem = false)
        {
            IEnumerable<OrderHead> orderHeads = OrderHeadRepository.GerOrdersByTeamNo(orderStartTime, teamNo);
            if (orderHeads != null && orderHeads.Count() > 0)
            {
                if (withItem)
                {
                    foreach (var item in orderHeads)
                    {
                        item.OrderItems = OrderItemRepository.ListByParentId(item.OrderNo).ToList();
                        OrderItemRelationBuilder.ResetParentLevelIDNo(item.OrderItems);
                    }
                }
            }
            return orderHeads;
        }
    }
}
