/*
 * Proxies guest operations for one merchant branch to the remote service. Every route is built as
 * /api/vs/pos/guests/{merchantId}/{branchId}/... on ServiceUrl. Reads use HTTPGet, with a
 * dictionary of filters where the endpoint takes them. Creation and the account-sales change POST
 * a command object as JSON. No method inspects the RespMessage or keeps state, so callers receive
 * the remote outcome as it is.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using System.Collections.Generic;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class GuestService : IGuestService
    {
        public RespMessage<ItemListRecord<GuestDTO>> QueryGuestsByName(string merchantId, string branchId, string userName)
        {
            // AddGuest posts to this same /guests path, so only the HTTP method differs between
            // querying by name and creating.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests";
            var requestData = new Dictionary<string, object>
            {
                { "userName", userName }
            };

            return new HttpHelper<ItemListRecord<GuestDTO>>().HTTPGet(url, requestData);
        }

        /// <summary>
        /// Posts the same CreateGuestCommand as AddGuest but to the guests-v2 route, so the two
        /// methods differ only in the endpoint.
        /// </summary>
        public RespMessage<GuestDTO> AddGuestV2(string merchantId, string branchId, CreateGuestCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests-v2";

            return new HttpHelper<GuestDTO>().HTTPJsonPost(url, command);
        }
        // 创建宾客信息
        public RespMessage<GuestDTO> AddGuest(string merchantId, string branchId, CreateGuestCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests";

            return new HttpHelper<GuestDTO>().HTTPJsonPost(url, command);
        }

        // 查询全部宾客信息
        public RespMessage<ItemListRecord<GuestDTO>> QueryAllGuests(string merchantId, string branchId)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests-all";

            return new HttpHelper<ItemListRecord<GuestDTO>>().HTTPGet(url);
        }

        /// <summary>
        /// The change sent is whatever UpdateGuestCommand carries; this method only posts it to
        /// change-acc-sales.
        /// </summary>
        public RespMessage<GuestDTO> EnableAccountSales(string merchantId, string branchId,UpdateGuestCommand request)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/change-acc-sales";
            
            return new HttpHelper<GuestDTO>().HTTPJsonPost(url,request);
        }

        /// <summary>
        /// 通过宾客ID获取宾客消息
        /// </summary>
        /// <returns></returns>
        public RespMessage<GuestDTO> getGuestById(string merchantId, string branchId, long Id)
        {
            // The guest id is a path segment here rather than a request value.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests/{Id}";

            return new HttpHelper<GuestDTO>().HTTPGet(url);
        }

        /// <summary>
        /// Returns a bare int count wrapped in RespMessage. For example, a count of 45 with
        /// pageSize 20 would need 3 calls to QueryPageGuests to cover every guest.
        /// </summary>
        public RespMessage<int> QueryAllGuestsCount(string merchantId, string branchId)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests-count";
            
            return new HttpHelper<int>().HTTPGet(url);
        }

        /// <summary>
        /// 分页查询宾客
        /// </summary>
        public RespMessage<ItemListRecord<GuestDTO>> QueryPageGuests(string merchantId, string branchId, int pageSize, int pageIndex, string searchKey)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/guests-page";
            var helper = new HttpHelper<ItemListRecord<GuestDTO>>();
            // pageSize, pageIndex and searchKey are forwarded unchanged, with no local paging
            // arithmetic or defaulting of an empty searchKey.
            var requestData = new Dictionary<string, object>
            {
                { "pageSize", pageSize },
                { "pageIndex", pageIndex },
                {"searchKey", searchKey }
            };

            return helper.HTTPGet(url, requestData);
        }

        /// <summary>
        /// WS - 通过宾客Id查询所有渠道会员信息
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="guestIds"></param>
        /// <returns></returns>
        public RespMessage<ItemListRecord<KDSMemberDisplayInfoDTO>> QueryGuestsByGuestIds(string merchantId, string branchId, string guestIds)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos/guests/{merchantId}/{branchId}/member-byGuestIds";
            // guestIds is a single string sent as one value, so any set of ids has to be packed
            // into that string by the caller.
            var requestData = new Dictionary<string, object>
            {
                { "guestIds", guestIds }
            };

            return new HttpHelper<ItemListRecord<KDSMemberDisplayInfoDTO>>().HTTPGet(url, requestData);
        }
    }
}
