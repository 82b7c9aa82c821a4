/*
 * Keeps an order's kitchen display rows in step with the kitchen's work. It stores new rows when
 * items are sent, adds finished quantities when the kitchen marks items done, and takes them back
 * on a redo. It also sets the printed quantity, quantity, on-call flag and colour on chosen rows.
 * Reads go straight to the kitchen screen repository, and each multi-row write runs inside one
 * UnitOfWork whose Complete is reached only after every row has been handled. Rows get a fresh
 * ShouldNotifyTime when they are added, redone or marked printed.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class KitchenScreenService : BaseService<KitchenScreen, IKitchenScreenRepository>, IKitchenScreenService
    {
        /// <summary>
        /// Set by Ninject property injection after construction, so these properties stay null
        /// until the container has filled them in; the methods below call them directly rather than
        /// through GetRepository.
        /// </summary>
        [Inject] public IKitchenScreenRepository KitchenScreenRepository { get; set; }
        [Inject] public IOrderItemRepository OrderItemRepository { get; set; }
        [Inject] public IKitchenDoneActivityRepository KitchenDoneActivityRepository { get; set; }

        /// <summary>
        /// Get screen's order item vos
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="itemIDStr"></param>
        /// <returns></returns>
        public IEnumerable<ScreenOrderItemVO> GetScreenOrderItemVOs(string orderNo, string itemIDStr)
        {
            return KitchenScreenRepository.GetScreenOrderItemVOs(orderNo, itemIDStr);
        }
        /// <summary>
        /// save screen list
        /// </summary>
        /// <param name="kitchenScreens">KDS items</param>
        /// <param name="orderNo">Order numer</param>
        public void BatchSaveKitchenScreen(IEnumerable<KitchenScreen> kitchenScreens, string orderNo, string itemIDStr)
        {

            // New rows and the order items' sent status share one unit of work, so a throw from
            // any Add or from UpdateSendToKitchen means Complete is never called.
            using (var unitOfWork = new UnitOfWork())
            {

                foreach (var p in kitchenScreens)
                {
                    // Each row is flagged new and stamped with the current local time before it is
                    // handed to the repository.
                    p.MarkNew();
                    p.ShouldNotifyTime = DateTime.Now;
                    KitchenScreenRepository.Add(p);
                }

                //update qty_status to sent
                OrderItemRepository.UpdateSendToKitchen(orderNo, itemIDStr);

                unitOfWork.Complete();
            }
        }
        /// <summary>
        /// Get kitchen screen data
        /// </summary>
        /// <param name="beginTime">Begin time for query</param>
        /// <param name="screenNumber">FROM displayScreen.id</param>
        /// <returns>mixed object</returns>
        public IEnumerable<KitchenScreenItemDataVO> GetKitchenScreenItemDatas(DateTime beginTime, int? screenNumber)
        {
            // Uses the same repository query as GetKitchenScreenItemByOrderNo: this call filters
            // by begin time and passes an empty order number, while that one passes a null time
            // and a real order number.
            return KitchenScreenRepository.GetKitchenScreenItemDatas(beginTime, screenNumber, "");
        }

        /// <summary>
        /// Given a start time
        /// get all screen order nos
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        public IEnumerable<string> ListKitchenScreenOrderNos(DateTime beginTime, int? screenNumber, bool onlyNotCompleteOrders)
        {
            return KitchenScreenRepository.ListKitchenScreenOrderNos(beginTime, screenNumber, onlyNotCompleteOrders);
        }

        /// <summary>
        /// Get one order's kitchen screen
        /// </summary>
        /// <param name="screenNumber"></param>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public IEnumerable<KitchenScreenItemDataVO> GetKitchenScreenItemByOrderNo(int? screenNumber, string orderNo)
        {
            return KitchenScreenRepository.GetKitchenScreenItemDatas(null, screenNumber, orderNo);
        }

        /// <summary>
        /// Kitchen Done Items
        /// </summary>
        /// <param name="orderNo">Order ID</param>
        /// <param name="machineID">Who done the item host name</param>
        /// <param name="doneList">collection of done item， List of (IDNo, doneQty)  on KitchenScreen</param>
        public IList<KitchenDoneActivity> KitchenDoneItems(string orderNo, string machineID, IEnumerable<KitchenScreenDoneCommand> doneList)
        {
            // Loads only this order's rows whose IDs appear in doneList; an ID that matches no row
            // is passed over, since only the loaded rows are looped through.
            var items = KitchenScreenRepository.GetKitchenScreenByIDs(orderNo, doneList.Select(n => n.IDNo));

            // One timestamp is taken for the whole call, so every updated row and every activity
            // record carry the same done time.
            var doneTime = DateUtils.LocalTime;
            IList<KitchenDoneActivity> activities = new List<KitchenDoneActivity>();

            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in items)
                {
                    // Rows already finished are skipped entirely: their quantity stays the same
                    // and no activity is logged for them.
                    if (!item.Finished)
                    {
                        // If doneList names the same ID more than once, only the first command is
                        // applied.
                        var command = doneList.FirstOrDefault(x => x.IDNo == item.ID);

                        // Worked example: Qty 3, DoneQty 1 and a command DoneQty of 2 give 3,
                        // which equals Qty and marks the row finished; a command of 3 would give 4
                        // and throw.
                        item.DoneQty += command.DoneQty;

                        // The throw leaves the method before Complete, so the unit of work ends
                        // without being completed for any row of this call.
                        if (item.DoneQty > item.Qty)
                        {
                            throw new MessageException(QuokkaMessageType.ITEM_DONE_QTY_EXTENDS_MAX_VAL, "");
                        }

                        if (item.DoneQty >= item.Qty)
                        {
                            item.Finished = true;
                        }

                        item.DoneDateTime = doneTime;
                        KitchenScreenRepository.UpdateById(item, item.ID.ToString(), item.OrderNo);

                        // The activity logs this call's increment, command.DoneQty, not the row's
                        // new running total, and gets a fresh snowflake BuzId.
                        KitchenDoneActivity activity = new KitchenDoneActivity
                        {
                            BuzId = IdUtil.GetNextSnowflakeID(),
                            ID = item.ID,
                            OrderNo = item.OrderNo,
                            DoneQty = command.DoneQty,
                            ItemCode = item.ItemCode,
                            MachineID = machineID,
                            DoneDateTime = doneTime
                        };

                        KitchenDoneActivityRepository.Add(activity);
                        activities.Add(activity);
                    }
                }

                unitOfWork.Complete();
            }
            // Holds activities only for rows changed in this call; it is empty when every matched
            // row was already finished or none matched.
            return activities;
        }


        /// <summary>
        /// Takes back part of a row's done quantity. Unlike KitchenDoneItems it also acts on
        /// finished rows and always reopens them. It returns true whenever no exception is thrown.
        /// </summary>
        public bool KitchenRedoItems(string orderNo, IEnumerable<KitchenScreenRedoCommand> commandList)
        {
            // get ItemID list
            var items = KitchenScreenRepository.GetKitchenScreenByIDs(orderNo, commandList.Select(n => n.IDNo));
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in items)
                {
                    var command = commandList.Where(n => n.IDNo == item.ID).FirstOrDefault();

                    // Before the done quantity drops, DonePrintedQty is recomputed as DoneQty
                    // minus this print-job quantity, floored at zero: DoneQty 3 with 1 printed
                    // gives 2, and with 5 printed gives 0.
                    var printed = item.GetPrintJobListQty();

                    if (item.DoneQty - printed >= 0.0m)
                    {
                        item.DonePrintedQty = item.DoneQty - printed;
                    }
                    else
                    {
                        item.DonePrintedQty = 0.0m;
                    }


                    // Example: DoneQty 3 and RedoQty 2 leave 1; RedoQty 4 gives -1 and throws
                    // before Complete.
                    item.DoneQty = item.DoneQty - command.RedoQty;
                    if (item.DoneQty < 0.0m)
                    {
                        throw new MessageException(QuokkaMessageType.ITEM_REDO_QTY_EXTENDS_MAX_VAL, "");
                    }

                    item.Finished = false;
                    // A fixed 1970-01-01 date stands for "not done"; it is parsed with the invariant
                    // culture on every call.
                    item.DoneDateTime = DateTime.ParseExact("1970/01/01", "yyyy/MM/dd", CultureInfo.InvariantCulture);
                    // The reopened row gets a new notify time, just like a newly added row.
                    item.ShouldNotifyTime = DateTime.Now;

                    KitchenScreenRepository.UpdateById(item, item.ID.ToString(), item.OrderNo);
                }
                unitOfWork.Complete();
            }
            return true;
        }


        /// <summary>
        /// KDS Item Summary
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KDSItemSummaryVO> GetItemSummary(DateTime beginTime, int? screenId)
        {
            return KitchenScreenRepository.GetItemSummary(beginTime, screenId);
        }
        /// <summary>
        /// Update order items to printed
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="IDStr"></param>
        public bool UpdateOrderItemPrinted(string orderNo, string IDStr)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // RemoveEmptyEntries drops blank pieces, so "4,,7," yields only the IDs "4" and
                // "7".
                var idStrs = IDStr.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                var kitchenScreens = ListByIds(idStrs, orderNo);
                foreach (var kitchenScreen in kitchenScreens)
                {
                    // All done quantity counts as printed and the notify time is refreshed; the
                    // quantity and on-call updates below leave the notify time untouched.
                    kitchenScreen.DonePrintedQty = kitchenScreen.DoneQty;
                    kitchenScreen.ShouldNotifyTime = DateTime.Now;
                    KitchenScreenRepository.UpdateById(kitchenScreen, kitchenScreen.ID.ToString(), kitchenScreen.OrderNo);
                }
                unitOfWork.Complete();
            }
            return true;
        }

        /// <summary>
        /// Count new kitchen screen
        /// </summary>
        /// <param name="lastNotifyTime">Last time png</param>
        /// <returns>new added kitchen screen count</returns>
        public int CountNewAdded(string lastNotifyTime, string kdsName)
        {
            // lastNotifyTime is passed on as a string, with no parsing here.
            return KitchenScreenRepository.CountNewAdded(lastNotifyTime, kdsName);
        }
        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="orderNo"></param>
        public void RemoveByOrderNo(string orderNo)
        {
            // Removal is keyed by order number as the parent id and opens no unit of work here.
            KitchenScreenRepository.RemoveByParentId(orderNo);
        }

        /// <summary>
        /// Get kitchen done items
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        public IEnumerable<KitchenDoneItemVO> GetKitchenDoneItems(DateTime startTime, int screenNumber)
        {
            return KitchenScreenRepository.GetKitchenDoneItems(startTime, screenNumber);
        }

        /// <summary>
        /// Get all orders from kitchen_screen which done at (startTime~doneAt)
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="doneAt"></param>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        public IEnumerable<KitchenDoneOrderVO> GetKDSDoneOrders(DateTime startTime, DateTime doneAt, int screenNumber)
        {
            return KitchenScreenRepository.GetKDSDoneOrders(startTime, doneAt, screenNumber);
        }

        /// <summary>
        /// Given Order No and item's qty
        /// Update the target's qty
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="IDStr"></param>
        /// <param name="qty"></param>
        public bool UpdateOrderItemQty(string orderNo, string IDStr, decimal qty)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var idStrs = IDStr.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                var kitchenScreens = ListByIds(idStrs, orderNo);
                foreach (var kitchenScreen in kitchenScreens)
                {
                    // Every listed row gets the same qty, while DoneQty and Finished are left as
                    // they are, even when qty falls below DoneQty.
                    kitchenScreen.Qty = qty;
                    KitchenScreenRepository.UpdateById(kitchenScreen, kitchenScreen.ID.ToString(), kitchenScreen.OrderNo);
                }
                unitOfWork.Complete();
            }
            return true;
        }


        public bool UpdateOrderItemOncall(string orderNo, string IDStr, bool oncall)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var idStrs = IDStr.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                var kitchenScreens = ListByIds(idStrs, orderNo);
                foreach (var kitchenScreen in kitchenScreens)
                {
                    // Every listed row gets the same flag, and nothing else on the row changes.
                    kitchenScreen.OnCall = oncall;
                    KitchenScreenRepository.UpdateById(kitchenScreen, kitchenScreen.ID.ToString(), kitchenScreen.OrderNo);
                }
                unitOfWork.Complete();
            }
            return true;
        }

        /// <summary>
        /// Clean log
        /// </summary>
        /// <param name="endDate"></param>
        public void CleanLog(DateTime endDate)
        {
            KitchenScreenRepository.CleanLog(endDate);
        }

        public bool syncItemColor(string orderNo, int id, int itemColor)
        {
            // Unlike the other writes, this one runs without a UnitOfWork, and true is returned
            // whenever the call does not throw.
            KitchenScreenRepository.updateItemColor(orderNo, id, itemColor);
            return true;
        }
    }
}
