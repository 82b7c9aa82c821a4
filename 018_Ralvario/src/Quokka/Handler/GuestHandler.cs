/*
 * Handles member requests by forwarding each call to the injected GuestFacade and wrapping the
 * facade's result in a success or boolean response. The two save variants differ in what comes
 * back: SaveGeust returns only the facade's boolean outcome, while SaveGeustV2 returns the saved
 * CRMGuestDTO. Account-sales members are not fetched by a separate query; they are filtered in
 * memory from the full guest list.
 */
using Ninject;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Facade.Crm;
using Ralvario.Quokka.Facade.Dtos.CRM;
using Ralvario.Quokka.Handler;

namespace Ralvario.Quokka.Handler
{
    /// <summary>
    /// 会员
    /// </summary>
    public class GuestHandler : IRequestHandler
    {
        [Inject]
        public GuestFacade GuestFacade { get; set; }



        /// <summary>
        /// 获取会员
        /// </summary>
        public RespMessage<IList<GuestDTO>> SearchGeust(string name)
        {
            return RespMessage<IList<GuestDTO>>.Success(GuestFacade.SearchGeust(name));
        }


        /// <summary>
        /// 创建会员元数据
        /// </summary>
        public ResponseMessage SaveGeust(CreateGuestCommand request)
        {
            // Only success or failure is returned here; callers that need the created guest record
            // use SaveGeustV2.
            return ResponseMessage.BoolMessage(GuestFacade.SaveGuest(request));

        }




        /// <summary>
        /// 创建会员元数据
        /// </summary>
        public RespMessage<CRMGuestDTO> SaveGeustV2(CreateGuestCommand request)
        {
            return RespMessage<CRMGuestDTO>.Success(GuestFacade.SaveGuestV2(request));

        }


        /// <summary>
        /// 获取所有会员数据
        /// </summary>
        public RespMessage<IList<CRMGuestDTO>> GetAllGeust()
        {
            return RespMessage<IList<CRMGuestDTO>>.Success(GuestFacade.GetAllGeust());
        }


        /// <summary>
        /// 获取所有记账会员数据
        /// </summary>
        public RespMessage<IList<CRMGuestDTO>> GetAllAccountSalesGeust()
        {
            // Loads every guest and keeps only those with EnableAccountSales set, so the cost
            // grows with the whole guest list; ToList materialises the filtered sequence so it
            // fits the IList return type.
            return RespMessage<IList<CRMGuestDTO>>.Success(GuestFacade.GetAllGeust().Where(x => x.EnableAccountSales).ToList());
        }

        /// <summary>
        /// 修改会员记账状态
        /// </summary>
        public RespMessage<CRMGuestDTO> EnableAccountSales(UpdateGuestCommand request)
        {
            // The updated guest returned by the facade is sent back, so the caller sees the
            // account-sales state after the change.
            return RespMessage<CRMGuestDTO>.Success(GuestFacade.EnableAccountSales(request));
        }
        /// <summary>
        /// 获取会员ByID
        /// </summary>
        public RespMessage<CRMGuestDTO> getGuestById(long guestId)
        {
            return RespMessage<CRMGuestDTO>.Success(GuestFacade.GetGeustsById(guestId));
        }

        public RespMessage<int> GetAllGeustCount()
        {
            // The count comes straight from the facade and, unlike GetPageGeust, takes no search
            // key.
            return RespMessage<int>.Success(GuestFacade.GetAllGeustCount());
        }
        public RespMessage<IList<CRMGuestDTO>> GetPageGeust(int pageSize, int pageIndex, string searchKey)
        {
            // Arguments go to the facade in the same order, with pageSize ahead of pageIndex.
            return RespMessage<IList<CRMGuestDTO>>.Success(GuestFacade.GetPageGeust(pageSize, pageIndex, searchKey));
        }

    }

}
