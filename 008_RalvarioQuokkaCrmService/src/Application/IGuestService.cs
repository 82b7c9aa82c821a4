/*
 * Declares guest operations, each scoped by merchant id and branch id, returning GuestDTO values
 * singly or in ItemListRecord lists: name search, full and paged listing, a count, lookup by id,
 * two creation variants and enabling account sales.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application
{
    public interface IGuestService
    {
        RespMessage<ItemListRecord<GuestDTO>> QueryGuestsByName(string merchantId, string branchId, string userName);

        RespMessage<GuestDTO> AddGuest(string merchantId, string branchId, CreateGuestCommand command);

        RespMessage<ItemListRecord<GuestDTO>> QueryAllGuests(string merchantId, string branchId);

        RespMessage<GuestDTO> EnableAccountSales(string merchantId, string branchId, UpdateGuestCommand request);

        RespMessage<GuestDTO> AddGuestV2(string merchantId, string branchId, CreateGuestCommand request);

        RespMessage<GuestDTO> getGuestById(string merchantId, string branchId, long Id);

        RespMessage<int> QueryAllGuestsCount(string merchantId, string branchId);

        /// <summary>
        /// Paging takes pageSize before pageIndex, plus a searchKey.
        /// </summary>
        RespMessage<ItemListRecord<GuestDTO>> QueryPageGuests(string merchantId, string branchId, int pageSize, int pageIndex, string searchKey);

        /// <summary>
        /// guestIds arrives as one string, and the results are KDSMemberDisplayInfoDTO rather than
        /// GuestDTO.
        /// </summary>
        RespMessage<ItemListRecord<KDSMemberDisplayInfoDTO>> QueryGuestsByGuestIds(string merchantId, string branchId, string guestIds);
    }
}
