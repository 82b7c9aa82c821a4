/*
 * Copies each online order's source type onto its order head for one sync window and marks the
 * receivers as done. The window comes from the online order service as one string and picks
 * receiver rows whose source type is not yet synced. Their online order ids are sent back to the
 * same service to fetch the source types. Each returned source type is written to the order head
 * found through the receiver's order number. Afterwards the matching OrderH update log rows are
 * batch-updated and the receivers are flagged. A failed service call returns early, and any
 * exception is only logged, so in both cases the receivers stay unflagged for the next run.
 */
using Ninject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Quokka.Facade.Sync
{
    public class SyncOnlineOrderSourceTypeFacade
    {
        [Inject]
        public IOnlineOrderReceiverRepository OnlineOrderReceiverRepository { get; set; }

        [Inject]
        public IOnlineOrderService OnlineOrderService { get; set; }

        [Inject]
        public IOrderHeadRepository OrderHeadRepository { get; set; }

        [Inject]
        public ISyncTableLogRepository SyncTableLogRepository { get; set; }

        public void SyncOnlineOrderSourceType()
        {
            try
            {
                var resMSG = OnlineOrderService.GetOnlineOrderSourceTypeSyncDate();
                if (!resMSG.isSuccess())
                {
                    // A failure is logged and nothing else happens this run; a null Data below
                    // also ends the run quietly.
                    LogHelper.Info("获取online order sourceType同步时间段失败，失败原因:" + resMSG.Message);
                    return;
                }
                var syncTimeDate = resMSG.Data;
                if (syncTimeDate == null)
                {
                    return;
                }
                // The window is expected as two "yyyy-MM-dd HH:mm:ss" timestamps joined by '_'; a
                // string without '_' fails on the second index or the parse and ends in the catch
                // below.
                var syncTimeArr = syncTimeDate.Split('_');
                DateTime startTime = DateTime.ParseExact(syncTimeArr[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                DateTime endTime = DateTime.ParseExact(syncTimeArr[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                var receivers = OnlineOrderReceiverRepository.SelectUnSyncSourceTypeOrderByTime(startTime, endTime);

                if (receivers.Any())
                {
                    // ToDictionary throws on a repeated OnlineOrderId, which also ends the run
                    // through the catch.
                    var receiverMap = receivers.ToDictionary(receiver => receiver.OnlineOrderId);
                    // These ids are both the request list and, at the end, the ids flagged as
                    // synced, so every selected receiver is flagged even if the service returned
                    // no record for it.
                    var onlineOrderIds = receivers.Select(receiver => receiver.OnlineOrderId).ToList();
                    // Order numbers of all selected receivers, not only those that got a source
                    // type, feed the PId lookup below.
                    var orderSns = receivers.Select(receiver => receiver.OrderNo).ToList();
                    var param = new OnlineOrderSourceTypeReq
                    {
                        merchantId = RequestContext.MerchantId,
                        branchId = RequestContext.BranchId,
                        onlineOrderSnList = onlineOrderIds
                    };
                    var resp = OnlineOrderService.getOnlineOrderSourceTypes(param);
                    if (!resp.isSuccess())
                    {
                        LogHelper.Info("获取online order sourceType失败，失败原因:" + resp.Message);
                        return;
                    }
                    var sourceTypeList = resp.Data.RecordList;
                    // An empty result list skips both the sync-log update and the flagging, so the
                    // same receivers are selected again next run.
                    if (sourceTypeList.Any())
                    {
                        foreach (var onlineOrderSourcType in sourceTypeList)
                        {
                            var sourceType = onlineOrderSourcType.sourceType;
                            var id = onlineOrderSourcType.OnlineOrderId;
                            // The service answers by online order id, and the receiver map turns
                            // that id into the order number the order head is keyed by.
                            var orderSn = (receiverMap.TryGetValue(id, out var receiver) ? receiver : null).OrderNo;
                            OrderHeadRepository.UpdateOrderSourceType(orderSn, sourceType);
                        }
                        //推送至库记：OrderH 的 更新指令
                        List<string> pIds = OrderHeadRepository.ListPids(orderSns).Select(l=>l.ToString()).ToList();
                        // The batch update only touches OrderH update log rows whose time falls
                        // between three seconds before and one second after now, which is meant to
                        // catch rows written around the order updates just made.
                        DateTime start = DateTime.Now.AddSeconds(-3);
                        DateTime end = DateTime.Now.AddSeconds(1);
                        SyncTableLogRepository.BatchUpdateSyncStatus("OrderH", "update", pIds, start, end);
                        // Flagging is the last step, so an exception at any earlier point leaves
                        // these receivers selectable again.
                        OnlineOrderReceiverRepository.BatchUpdateSyncFlagByOnlineOrderIds(onlineOrderIds);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info("同步online order sourceType失败，失败原因:" + ex.Message);
            }
        }

    }
}
