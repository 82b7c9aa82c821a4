/*
 * Declares member operations scoped by merchant id: search by query or by scan, modifying one
 * customer, brief lists in full or paged per branch, hardware modification, a per-branch count,
 * the member code rule and display info by member codes.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Crm.Service.Commands;

namespace Ralvario.Quokka.Crm.Service.Application
{
    /// <summary>
    /// member query
    /// </summary>
    public interface IMemberService
    {
        RespMessage<MemberInformationResp> SearchMember(string merchantId, MemberSearchQuery searchQuery);

        RespMessage<MemberInformationResp> ScanSearchMember(string merchantId, MemberScanSearchQuery searchQuery);

        RespMessage<string> ModiyMember(string merchantId, long customerId, ModifyMemberInfoCommand command);

        RespMessage<ItemListRecord<MemberBrieResp>> MemberBriefInfoList(string merchantId, string branchId);

        /// <summary>
        /// Takes pageSize before pageIndex, in the same order as the guest paging signature.
        /// </summary>
        RespMessage<ItemListRecord<MemberBrieResp>> MemberBriefInfoPageList(string merchantId, string branchId, int pageSize, int pageIndex, string searchKey);

        RespMessage<string> MemberHardwareModify(string merchantId, MemberHardwareModifyCommand command);
        
        RespMessage<int> MemberCount(string merchantId, string branchId);

        RespMessage<MemberCodeRuleDTO> MemberCodeRuleQuery(string merchantId);

        /// <summary>
        /// memberCodes is one string, and the result uses the same KDSMemberDisplayInfoDTO as the
        /// guest id lookup.
        /// </summary>
        RespMessage<ItemListRecord<KDSMemberDisplayInfoDTO>> QueryMembersByMemberCodes(string merchantId, string branchId, string memberCodes);
    }
}
