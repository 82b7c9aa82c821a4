using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos.Order;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Facade.Response.OnlineOrder;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Order
{
    /// <summary>
    /// Saves (balances) orders from the POS, tablets and online channels, and handles the order
    /// center's pending approvals and drafts, voiding all items and cancelling unpaid orders.
    /// </summary>
    public class BalanceFacade
    {
        [Inject]
        public IOrderService OrderService { get; set; }

        [Inject]
        public IRecvAcctService RecvAcctService { get; set; }

        [Inject]
        public ICancelSalesHeadService CancelSalesHeadService { get; set; }

        [Inject]
        public ISyncBusDataTableService SyncBusDataTableService { get; set; }

        [Inject]
        public IProfileService ProfileService { get; set; }

        [Inject]
        public ITableSetService TableSetService { get; set; }

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public IOrderItemRepository OrderItemRepository { get; set; }

        [Inject]
        public IOrderHeadDraftRepository OrderHeadDraftRepository { get; set; }

        [Inject]
        public IOrderItemDraftRepository OrderItemDraftRepository { get; set; }

        [Inject]
        public IPushProcessRepository PushProcessRepository { get; set; }

        [Inject]
        public IKitchenScreenService KitchenScreenService { get; set; }

        [Inject]
        public OrderQueryFacade OrderQueryFacade { get; set; }

        [Inject]
        public PrintJobListFacade PrintJobListFacade { get; set; }

        /// <summary>
        /// Saves the order, settles it at once when it was paid online, then prints the job list
        /// of its new and changed items (pay-after-dinner or settled orders that are not held)
        /// and returns the order panel. One terminal and operator (LockKey) saves one at a time.
        /// </summary>
        public BalanceResp Balance(BalanceReq req)
        {
            if (!SimpleSyncLocker.Lock(req.LockKey))
            {
                throw new MessageException(QuokkaMessageType.OrderUpdateConflict);
            }
            OrderHead orderHead;
            var profileRoot = ProfileService.GetProfileRootCache();
            try
            {
                orderHead = OrderService.Balance(req);
                if (req.Credit && !string.IsNullOrEmpty(req.OnlineOrderId))
                {
                    var items = orderHead.OrderItems;
                    orderHead = OrderService.OnlineOrderCheckOut(orderHead.OrderNo, req.PaidAmount, req.BalanceDeduction, req.OnlineSurchage, req.Credit,
                        profileRoot.PrintOptionInfo.AutoPrintInvoice, profileRoot.BranchInfo.Initial);
                    // The saved items keep their new/changed marks, which pick the lines to print.
                    orderHead.OrderItems = items;
                }
            }
            finally
            {
                SimpleSyncLocker.Release(req.LockKey);
            }

            if ((orderHead.PayAfterDinner == true || orderHead.Credit) && orderHead.HoldCanPrint())
            {
                PrintJobListFacade.OutBuildPrintJobListId(orderHead.OrderItems, profileRoot, out var jobListId, out var courseJobListId, out var courseKdsId);
                PrintJobListFacade.PrintJobListPro(orderHead.OrderNo, jobListId, false, req.MachineID, req.OpFrom, courseJobListId, courseKdsId);
            }
            var panel = OrderQueryFacade.GetOrderPanel(orderHead.OrderNo);
            // An order opened without items still needs its (empty) course list.
            panel.ResetCourseInfo();
            return BalanceResp.Map(panel);
        }

        /// <summary>
        /// A tablet does not know the head count taken when the table was opened, so for an
        /// existing order the stored persons and kids are kept.
        /// </summary>
        public BalanceReq UpdatePeopleNum(BalanceReq req)
        {
            if (string.IsNullOrEmpty(req.OrderNo))
            {
                return req;
            }
            var orderHead = OrderHeadRepository.GetById(req.OrderNo);
            if (orderHead != null && orderHead.Persons > 0)
            {
                req.Persons = orderHead.Persons;
                req.Kids = orderHead.Kids;
            }
            return req;
        }

        /// <summary>
        /// Marks a tablet order as a live order, so it shows in the order center lists.
        /// </summary>
        public bool UpdateExFlagStatus(string orderNo)
        {
            var orderHead = OrderHeadRepository.GetById(orderNo);
            if (orderHead == null)
            {
                return false;
            }
            if (!orderHead.ExperienceFlag)
            {
                orderHead.ExperienceFlag = true;
                return OrderHeadRepository.UpdateById(orderHead, orderHead.OrderNo);
            }
            return true;
        }

        /// <summary>
        /// Decides the listed lines that still wait for approval: voided lines are rejected (and
        /// their quantity cleared), the others take the request's quantity and the given status.
        /// The request header's totals are stored, the drafts of the decided lines are dropped
        /// and the approved lines are sent to the kitchen.
        /// </summary>
        public void ApprovePending(OCApproveReq req, ItemPendingStatus status)
        {
            var orderHead = OrderService.GetOrderByOrderNo(req.OrderNo);
            if (orderHead == null)
            {
                throw new MessageException(QuokkaMessageType.OrderNotExist);
            }
            var approved = new List<OrderItem>();
            var decidedIds = new List<object>();
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var reqItem in req.OrderItems ?? new List<OCApproveItem>())
                {
                    var item = orderHead.OrderItems.FirstOrDefault(x => x.IDNo == reqItem.IDNo && x.ItemCode == reqItem.ItemCode);
                    if (item == null || item.PendingFlag != ItemPendingStatus.Pending)
                    {
                        continue;
                    }
                    if (reqItem.VoidFlag)
                    {
                        item.VoidFlag = true;
                        item.Qty = 0;
                        item.PendingFlag = ItemPendingStatus.Reject;
                    }
                    else
                    {
                        item.Qty = reqItem.Qty;
                        item.PendingFlag = status;
                        approved.Add(item);
                    }
                    OrderItemRepository.UpdateById(item, item.IDNo.ToString(), item.OrderNo);
                    decidedIds.Add(item.IDNo.ToString());
                }

                orderHead.Amount = req.Amount;
                orderHead.GST = req.GST;
                orderHead.ServiceCharge = req.ServiceCharge;
                orderHead.OtherCharge = req.OtherCharge;
                orderHead.PendingOrder = orderHead.OrderItems.Any(x => x.PendingFlag == ItemPendingStatus.Pending && !x.VoidFlag);
                orderHead.BuzUpdateAt = DateUtils.LocalTime;
                OrderHeadRepository.UpdateById(orderHead, orderHead.OrderNo);

                if (decidedIds.Count > 0)
                {
                    OrderItemDraftRepository.RemoveByIds(decidedIds, orderHead.OrderNo);
                }
                if (!orderHead.PendingOrder)
                {
                    OrderItemDraftRepository.RemoveByParentId(orderHead.OrderNo);
                    OrderHeadDraftRepository.RemoveById(orderHead.OrderNo);
                }
                SyncBusDataTableService.addOrderSyncBusData(orderHead);
                unitOfWork.Complete();
            }

            if (approved.Count > 0)
            {
                PrintJobListFacade.PrintPassPendingJobList(orderHead.OrderNo, approved);
            }
        }

        /// <summary>
        /// Keeps the order center's unfinished edits of a pending order as its draft: the header
        /// as sent and each listed line's quantity, void and pending state. A new draft replaces
        /// the old one.
        /// </summary>
        public void SaveDraft(OCApproveReq req)
        {
            var orderHead = OrderService.GetOrderByOrderNo(req.OrderNo);
            if (orderHead == null)
            {
                throw new MessageException(QuokkaMessageType.OrderNotExist);
            }
            var now = DateUtils.LocalTime;
            var headDraft = EntityUtils.Mapper<OrderHead, OrderHeadDraft>(orderHead);
            EntityUtils.CopySimplePropeties(req, headDraft);
            headDraft.DelFlag = false;
            var itemDrafts = (req.OrderItems ?? new List<OCApproveItem>()).Select(x => new OrderItemDraft
            {
                OrderNo = req.OrderNo,
                IDNo = x.IDNo,
                ItemCode = x.ItemCode,
                Qty = x.Qty,
                VoidFlag = x.VoidFlag,
                PendingFlag = x.PendingFlag,
                CreateAt = now,
                DelFlag = false
            }).ToList();

            using (var unitOfWork = new UnitOfWork())
            {
                OrderItemDraftRepository.RemoveByParentId(req.OrderNo);
                OrderHeadDraftRepository.RemoveById(req.OrderNo);
                OrderHeadDraftRepository.SpeedInsert(headDraft);
                OrderItemDraftRepository.SpeedInsert(itemDrafts);
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Voids every line of the order (for an online order the channel rejected or cancelled)
        /// and clears its totals, so the order can be closed with nothing to pay.
        /// </summary>
        public CancelOrderResp VoidAllOrderItem(string orderNo)
        {
            var orderHead = OrderService.GetOrderByOrderNo(orderNo);
            if (orderHead == null)
            {
                return new CancelOrderResp { OrderNo = orderNo, IsCompleted = false, Message = QuokkaMessage.GetMessage(QuokkaMessageType.OrderNotExist) };
            }
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in orderHead.OrderItems.Where(x => !x.VoidFlag))
                {
                    item.VoidFlag = true;
                    OrderItemRepository.UpdateById(item, item.IDNo.ToString(), item.OrderNo);
                }
                orderHead.Amount = 0;
                orderHead.GST = 0;
                orderHead.ServiceCharge = 0;
                orderHead.OtherCharge = 0;
                orderHead.PackageCharge = 0;
                orderHead.DeliveryFee = 0;
                orderHead.BuzUpdateAt = DateUtils.LocalTime;
                OrderHeadRepository.UpdateById(orderHead, orderHead.OrderNo);
                SyncBusDataTableService.addOrderSyncBusData(orderHead);
                unitOfWork.Complete();
            }
            return new CancelOrderResp { OrderNo = orderHead.OrderNo, OnlineOrderId = orderHead.OnlineOrderId, IsCompleted = true };
        }

        /// <summary>
        /// Moves an unpaid order to the cancelled sales with the operator and reason, deletes it
        /// with its kitchen-screen rows and frees its table. An order with any payment must be refunded, not cancelled.
        /// </summary>
        public bool CancelOrder(string orderNo, CancelOrderReq req)
        {
            var orderHead = OrderService.GetOrderByOrderNo(orderNo);
            if (orderHead == null)
            {
                throw new MessageException(QuokkaMessageType.OrderNotExist);
            }
            if (orderHead.Credit || RecvAcctService.ListByParentId(orderNo).Any())
            {
                throw new MessageException(QuokkaMessageType.OrderPaidCannotCancel);
            }
            var now = DateUtils.LocalTime;
            var cancelHead = new CancelSalesHead
            {
                OrderNo = orderHead.OrderNo,
                OrderDate = orderHead.OrderDate,
                Operator = req?.CreateBy,
                MachineID = orderHead.MachineID,
                TableNo = orderHead.TableNo,
                SourceKind = orderHead.SourceKind,
                BillKind = orderHead.BillKind,
                SourceOrderType = orderHead.OrderType,
                CreateAt = now,
                OperateAt = now,
                Reason = req?.Reason,
                salesItems = orderHead.OrderItems.Select(x => new CancelSalesItem
                {
                    ID = x.IDNo,
                    OrderNo = x.OrderNo,
                    ItemCode = x.ItemCode,
                    Qty = x.Qty,
                    Price = x.Price,
                    PriceSelect = x.PriceSelect,
                    DiscountRate = x.Discount,
                    Instruction = x.IsInstruction(),
                    Condition = x.Condition,
                    CategoryCode = x.CategoryCode
                }).ToList()
            };

            using (var unitOfWork = new UnitOfWork())
            {
                CancelSalesHeadService.SaveCancelOrder(cancelHead);
                OrderItemRepository.RemoveByParentId(orderHead.OrderNo);
                OrderHeadRepository.RemoveById(orderHead);
                PushProcessRepository.RemoveById(orderHead.OrderNo);
                KitchenScreenService.RemoveByOrderNo(orderHead.OrderNo);
                if (!string.IsNullOrEmpty(orderHead.TableNo) && string.IsNullOrEmpty(orderHead.TeamNo))
                {
                    TableSetService.UpdateTableStatus(orderHead.TableNo, TableStatusEnum.Ready, false);
                }
                unitOfWork.Complete();
            }
            return true;
        }
    }
}
