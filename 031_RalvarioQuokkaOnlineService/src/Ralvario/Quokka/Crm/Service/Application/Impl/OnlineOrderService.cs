/*
 * Forwards online-order operations to a remote HTTP service whose base address comes from
 * QuokkaStaticConfig.Settings.EagleServiceUrl, and holds no state of its own. Each method builds
 * an endpoint URL. Where an endpoint needs the merchant and branch, it takes them from
 * RequestContext and places them in the path, the query or the body. It then sends the request
 * through a new HttpHelper typed to the expected payload and returns that RespMessage unchanged.
 * Reads go out as GET with a query dictionary; changes go out as JSON POST, or as PUT for the
 * refund callback. No method checks its arguments or catches errors.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Online.Service.Commands;
using Ralvario.Quokka.Online.Service.Dommain.OnlineOrder;
using Ralvario.Quokka.Online.Service.Queries.OnlineOrder;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    /// <summary>
    /// Has no fields; every call reads RequestContext and the configured base URL afresh.
    /// </summary>
    public class OnlineOrderService : IOnlineOrderService
    {
        public RespMessage<ItemListRecord<OrderBriefInfoDTO>> ListOnlineOrder(string orderSn,
            string pickUpNo, int? orderMethod, int? mealType, int? processStatus, int? orderStatus , DateTime? startDate, DateTime? endDate)
        {
            // Merchant and branch from RequestContext become path segments of the list endpoint.
            string extranetUrl = String.Format($"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/order/{RequestContext.MerchantId}/{RequestContext.BranchId}/list");
            // All six filter keys are always added, holding null where a filter was not given.
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "orderSn", orderSn },
                { "pickUpNo", pickUpNo },
                { "orderMethod", orderMethod },
                { "mealType", mealType },
                { "processStatus", processStatus },
                { "orderStatus", orderStatus }
            };
            // Unlike the other filters, the dates are added only when present, and are sent as
            // longs converted by DateUtils.ConvertDateTimeToLong.
            if (startDate != null)
            {
                queryParam.Add("startDate", DateUtils.ConvertDateTimeToLong(startDate.Value));
            }
            if (endDate != null)
            {
                queryParam.Add("endDate", DateUtils.ConvertDateTimeToLong(endDate.Value));
            }
            // The type argument of HttpHelper is the payload type the response is read as; here it
            // is a list record of order briefs.
            var httpHelper = new HttpHelper<ItemListRecord<OrderBriefInfoDTO>>();
            return httpHelper.HTTPGet(extranetUrl, queryParam);
        }


        public RespMessage<ReceiveOrderInfoDTO> OrderDetail(string orderSn)
        {
            // Same merchant and branch path pattern as ListOnlineOrder; only orderSn goes in the
            // query.
            string extranetUrl = String.Format($"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/order/{RequestContext.MerchantId}/{RequestContext.BranchId}/order-detail");
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "orderSn", orderSn }
            };
            var httpHelper = new HttpHelper<ReceiveOrderInfoDTO>();
            return httpHelper.HTTPGet(extranetUrl, queryParam);
        }


        public RespMessage<ItemListRecord<OrderBriefInfoDTO>> TodoOrderList(bool autoTake)
        {
            string extranetUrl = string.Format($"{QuokkaStaticConfig.Settings.EagleServiceUrl}/api/vs/client/dishes/order/{RequestContext.MerchantId}/{RequestContext.BranchId}/todo-list");
            // The flag is sent as a number, not a boolean: true becomes autoTake=1 and false
            // becomes autoTake=0.
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "autoTake", autoTake ? 1 : 0 }
            };
            var httpHelper = new HttpHelper<ItemListRecord<OrderBriefInfoDTO>>();
            return httpHelper.HTTPGet(extranetUrl, queryParam);
        }


        public RespMessage<string> ChangeOrderStatus(ChangeOrderStatusRequest changeOrderStatusRequest)
        {
            // orderId is placed in the path, and the whole request object, orderId included, is
            // also posted as the body. Merchant and branch are not added here. A null request
            // throws NullReferenceException at this line.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/online/order/" + changeOrderStatusRequest.orderId + "/status");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, changeOrderStatusRequest);
        }

        public RespMessage<string> OrderMonitor(OnlineOrderMonitorRequest orderMonitor)
        {
            // The monitor request is posted as it is, so merchant and branch come from its own
            // fields rather than from RequestContext.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/online/order/monitor");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, orderMonitor);
        }

        public RespMessage<string> RejectOrder(string orderSn, string reason, string operatedBy)
        {
            // The body is a dictionary rather than a typed object, so the keys written here,
            // including "operatedBy", are the JSON property names sent.
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId },
                { "orderSn", orderSn },
                { "reason", reason },
                { "operatedBy", operatedBy }
            };
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/dishes/order/order-reject");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, queryParam);
        }

        public RespMessage<string> CancelOrder(string orderSn, string reason, string operatedBy)
        {
            // Builds the same body shape as RejectOrder; the two calls differ only in the endpoint
            // they post to.
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId },
                { "orderSn", orderSn },
                { "reason", reason },
                { "operatedBy", operatedBy }
            };
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/dishes/order/order-cancel");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, queryParam);
        }

        public RespMessage<string> ApproveItems(string orderNo, string orderSn, List<OnlineOrderApproveItemReq> approveItems, string operatedBy, string teamTables)
        {
            // The approveItems list is nested under the singular key "approveItem", and teamTables
            // is passed through as one string.
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "merchantId", RequestContext.MerchantId },
                { "branchId", RequestContext.BranchId },
                { "orderNo", orderNo },
                { "orderSn", orderSn },
                { "teamTables", teamTables },
                { "approveItem", approveItems },
                { "operatedBy", operatedBy }
            };
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/dishes/order/approve-item");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, queryParam);
        }

        public RespMessage<string> OrderSimpleDataSyncMonitor(OnlineOrderSimpleDataMonitorReq monitorReq)
        {
            // Posts to the simple-monitor endpoint; OrderSyncMonitor below posts its own request
            // type to whole-monitor.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/dishes/order/simple-monitor");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, monitorReq);
        }

        public RespMessage<string> OrderSyncMonitor(OnlineOrderMonitorReq monitorReq)
        {
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/dishes/order/whole-monitor");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, monitorReq);
        }

        public RespMessage<ItemListRecord<CustomerAddressDTO>> GetCustomerAddress(string customerId)
        {
            // No merchant or branch is added; the lookup is keyed only by customerId.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/data/customer-address");
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "customerId", customerId }
            };
            var httpHelper = new HttpHelper<ItemListRecord<CustomerAddressDTO>>();
            return httpHelper.HTTPGet(extranetUrl, queryParam);
        }

        public RespMessage<ItemListRecord<OnlineRefundApplyDTO>> ListOnlineRefundApply()
        {
            // The merchant goes into the path and the branch into the query string.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/" + RequestContext.MerchantId + "/omsOrderRefundApplys");
            Dictionary<string, object> queryParam = new Dictionary<string, object>
            {
                { "branchId", RequestContext.BranchId }
            };
            var httpHelper = new HttpHelper<ItemListRecord<OnlineRefundApplyDTO>>();
            return httpHelper.HTTPGet(extranetUrl, queryParam);
        }

        public RespMessage<string> OnlineRefundCallBack(OnlineRefundCallBackReq request)
        {
            // Uses the same URL as ListOnlineRefundApply, but sends the request body with PUT
            // instead of GET.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/client/" + RequestContext.MerchantId + "/omsOrderRefundApplys");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPut(extranetUrl, request);
        }

        public RespMessage<string> SyncOnlineTableUsed(OnlineTableUsedReq request)
        {
            // This path, like the one in getOnlineOrderSourceTypes, has no client segment, unlike
            // the other endpoints in this class.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/dishes/order/table-used");
            var httpHelper = new HttpHelper<string>();
            return httpHelper.HTTPJsonPost(extranetUrl, request);
        }

        public RespMessage<ItemListRecord<OnlineOrderSourceTypeDTO>> getOnlineOrderSourceTypes(OnlineOrderSourceTypeReq request)
        {
            // A lookup that is sent as a JSON POST yet returns a list record.
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/api/vs/dishes/order/getOnlineOrderSourceTypes");
            var httpHelper = new HttpHelper<ItemListRecord<OnlineOrderSourceTypeDTO>>();
            return httpHelper.HTTPJsonPost(extranetUrl, request);
        }

        public RespMessage<string> GetOnlineOrderSourceTypeSyncDate()
        {
            string extranetUrl = string.Format(QuokkaStaticConfig.Settings.EagleServiceUrl + "/Status/getSyncSourceTypeDate");
            var httpHelper = new HttpHelper<string>();
            // Passes null as the query parameters, since this GET needs no merchant, branch or
            // filter values.
            return httpHelper.HTTPGet(extranetUrl, null);
        }
    }
}
