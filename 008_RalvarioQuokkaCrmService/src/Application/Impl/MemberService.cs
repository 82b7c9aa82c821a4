/*
 * Forwards member lookups and edits to the remote service at ServiceUrl, mostly under
 * /api/vs/merchant-member/{merchantId}. Hardware changes go to merchant-card instead, and code
 * rules go to manage-member. Searches pass a query object or a dictionary to HTTPGet, and
 * modifications POST a command as JSON. Every call uses a new HttpHelper and returns its
 * RespMessage directly. The branch is sometimes a path segment and sometimes a request value, so
 * moving a method from one style to the other changes the request it sends.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using System.Collections.Generic;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class MemberService : IMemberService
    {
        /// <summary>
        /// 匹配会员信息
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="searchQuery"></param>
        public RespMessage<MemberInformationResp> SearchMember(string merchantId, MemberSearchQuery searchQuery)
        {
            // The MemberSearchQuery object itself is handed to HTTPGet in place of a dictionary.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/members/from-pad";
            return new HttpHelper<MemberInformationResp>().HTTPGet(url, searchQuery);
        }

        /// <summary>
        /// 根据会员编号查询会员信息
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="searchQuery"></param>
        /// <returns></returns>
        public RespMessage<MemberInformationResp> ScanSearchMember(string merchantId, MemberScanSearchQuery searchQuery)
        {
            // Uses the same from-pad route with a byMemberCode suffix and takes a
            // MemberScanSearchQuery for lookup by member code.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/members/from-pad/byMemberCode";
            return new HttpHelper<MemberInformationResp>().HTTPGet(url, searchQuery);
        }

        /// <summary>
        /// 修改会员基础资料
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="customerId"></param>
        /// <param name="command"></param>
        public RespMessage<string> ModiyMember(string merchantId, long customerId, ModifyMemberInfoCommand command)
        {
            // customerId sits between merchantId and /members in the path, and the outcome comes
            // back as a string.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/{customerId}/members";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<ItemListRecord<MemberBrieResp>> MemberBriefInfoList(string merchantId, string branchId)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/members/list";
            // branchId goes in the request data here, while QueryMembersByMemberCodes puts it in
            // the path.
            var requestData = new Dictionary<string, object>
            {
                { "branchId", branchId },
            };
            return new HttpHelper<ItemListRecord<MemberBrieResp>>().HTTPGet(url, requestData);
        }

        public RespMessage<string> MemberHardwareModify(string merchantId, MemberHardwareModifyCommand command)
        {
            // Posted to the merchant-card route rather than merchant-member, even though the
            // method lives in this service.
            string url =
                $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-card/{merchantId}/hardware-modify";

            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<ItemListRecord<MemberBrieResp>> MemberBriefInfoPageList(string merchantId, string branchId, int pageSize, int pageIndex, string searchKey)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/members/list/page";
            // Paged form of MemberBriefInfoList on the /list/page route. For example, pageSize 20
            // with pageIndex 2 is sent as exactly those numbers, with no local paging arithmetic.
            var requestData = new Dictionary<string, object>
            {
                { "branchId", branchId },
                { "pageSize", pageSize },
                { "pageIndex", pageIndex },
                {"searchKey", searchKey }
            };
            return new HttpHelper<ItemListRecord<MemberBrieResp>>().HTTPGet(url, requestData);
        }

        public RespMessage<int> MemberCount(string merchantId, string branchId)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/members/count";
            // Returns a count as a bare int for the same merchant and branch scope as the list
            // calls.
            var requestData = new Dictionary<string, object>
            {
                { "branchId", branchId }
            };
            return new HttpHelper<int>().HTTPGet(url, requestData);
        }

        public RespMessage<MemberCodeRuleDTO> MemberCodeRuleQuery(string merchantId)
        {
            // Uses the manage-member prefix and sends only merchantId.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/manage-member/{merchantId}/member-code-rules";
            return new HttpHelper<MemberCodeRuleDTO>().HTTPGet(url);
        }

        /// <summary>
        /// WS - 通过会员编号查询所有渠道会员信息
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="branchId"></param>
        /// <param name="memberCodes"></param>
        /// <returns></returns>
        public RespMessage<ItemListRecord<KDSMemberDisplayInfoDTO>> QueryMembersByMemberCodes(string merchantId, string branchId, string memberCodes)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/merchant-member/{merchantId}/{branchId}/member-byMemberCodes";
            // memberCodes is one string value, so several codes have to be combined into it by the
            // caller.
            var requestData = new Dictionary<string, object>
            {
                { "memberCodes", memberCodes }
            };

            return new HttpHelper<ItemListRecord<KDSMemberDisplayInfoDTO>>().HTTPGet(url, requestData);
        }
    }
}
