/*
 * Wraps the guest service for the merchant and branch taken from RequestContext and turns its
 * RespMessage results into plain values. Query methods swallow failures and return an empty list,
 * zero or null. The save and update methods throw MessageException carrying the service message.
 * Every GuestDTO handed back is converted by MapToCRMGuestDTO, which fills blank guest fields from
 * the attached member info.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common;
using Ninject;
using Ralvario.Quokka.Crm.Service.Application;
using System.Diagnostics;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Facade.Dtos.CRM;
using Ralvario.Infrastructure.Common.Utilities;
namespace Ralvario.Quokka.Facade.Crm
{
    public class GuestFacade
    {
        [Inject]
        public IGuestService GuestService { set; get; }

        /// <summary>
        /// A null or empty name returns an empty list without calling the service. A failed
        /// response or a null RecordList also gives an empty list.
        /// </summary>
        public IList<GuestDTO> SearchGeust(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new List<GuestDTO>();
            }
            RespMessage<ItemListRecord<GuestDTO>> response = GuestService.QueryGuestsByName(RequestContext.MerchantId, RequestContext.BranchId, name);
            if (response != null && response.isSuccess())
            {
                ItemListRecord<GuestDTO> itemListRecord = response.Data;
                if (itemListRecord.RecordList != null)
                {
                    return itemListRecord.RecordList;
                    
                }
            }
            return new List<GuestDTO>();
        }

        /// <summary>
        /// Returns the mapped guest on success and throws MessageException on a failed response;
        /// null is returned only when the service gives no response.
        /// </summary>
        public CRMGuestDTO SaveGuestV2(CreateGuestCommand request)
        {
            RespMessage<GuestDTO> response = GuestService.AddGuestV2(RequestContext.MerchantId, RequestContext.BranchId, request);
            if (response != null && response.isSuccess())
            {
                return MapToCRMGuestDTO(response.Data);

            }
            if (response != null && !response.isSuccess())
            {
                throw new MessageException(response.Message);
            }
            
            return null;
        }

        /// <summary>
        /// 登记会员
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveGuest(CreateGuestCommand request)
        {
            // Success gives true and a failed response throws MessageException. The created guest
            // is written to trace output only and is not returned.
            RespMessage<GuestDTO> response = GuestService.AddGuest(RequestContext.MerchantId, RequestContext.BranchId, request);
            Trace.WriteLine(string.Format("add guest response:{0},{1},{2}", response.Code,response.Message,response.Data));
            if (response != null && response.isSuccess())
            {
                return true;
            }
            if (response != null && !response.isSuccess())
            {
                throw new MessageException(response.Message);
            }
            return false;
        }
        
        
        /// <summary>
        /// pageSize and pageIndex pass to the service unchanged, each record is converted with
        /// MapToCRMGuestDTO, and a failed response yields an empty list.
        /// </summary>
        public IList<CRMGuestDTO> GetPageGeust(int pageSize, int pageIndex, string searchKey)
        {
            RespMessage<ItemListRecord<GuestDTO>> response = GuestService.QueryPageGuests(RequestContext.MerchantId,RequestContext.BranchId, pageSize, pageIndex, searchKey);
            IList<CRMGuestDTO> datas = new List<CRMGuestDTO>();
            if (response != null && response.isSuccess())
            {
                ItemListRecord<GuestDTO> itemListRecord = response.Data;
                if (itemListRecord.RecordList != null)
                {
                    foreach (var tmp in itemListRecord.RecordList)
                    {
                        var temp = MapToCRMGuestDTO(tmp);
                        datas.Add(temp);
                    }
                    
                }
            }
            return datas;
        }

        /// <summary>
        /// A failed response returns 0, the same value as a branch with no guests.
        /// </summary>
        public int GetAllGeustCount()
        {
            RespMessage<int> response = GuestService.QueryAllGuestsCount(RequestContext.MerchantId,RequestContext.BranchId);
            if (response != null && response.isSuccess())
            {
                return response.Data;
            }
            return 0;
        }

        /// <summary>
        /// 修改会员
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public CRMGuestDTO EnableAccountSales(UpdateGuestCommand request)
        {
            // Uses the same outcome rules as SaveGuestV2: the mapped guest on success and
            // MessageException on a failed response.
            RespMessage<GuestDTO> response = GuestService.EnableAccountSales(RequestContext.MerchantId, RequestContext.BranchId, request);
            Trace.WriteLine(string.Format("add guest response:{0},{1},{2}", response.Code, response.Message, response.Data));
            if (response != null && response.isSuccess())
            {
                return MapToCRMGuestDTO(response.Data);

            }
            if (response != null && !response.isSuccess())
            {
                throw new MessageException(response.Message);
            }
            return null;
        }

        /// <summary>
        /// Works the same way as GetPageGeust, but without paging.
        /// </summary>
        public IList<CRMGuestDTO> GetAllGeust()
        {
            RespMessage<ItemListRecord<GuestDTO>> response = GuestService.QueryAllGuests(RequestContext.MerchantId,RequestContext.BranchId);
            IList<CRMGuestDTO> datas = new List<CRMGuestDTO>();
            if (response != null && response.isSuccess())
            {
                ItemListRecord<GuestDTO> itemListRecord = response.Data;
                if (itemListRecord.RecordList != null)
                {
                    foreach (var tmp in itemListRecord.RecordList)
                    {
                        var temp = MapToCRMGuestDTO(tmp);
                        datas.Add(temp);
                    }
                    
                }
            }
            return datas;
        }

        /// <summary>
        /// Returns null when the response carries no data. Success is not checked separately, so a
        /// failed call without data also gives null.
        /// </summary>
        public CRMGuestDTO GetGeustsById(long guestId)
        {
           var response=GuestService.getGuestById(RequestContext.MerchantId,RequestContext.BranchId, guestId);
           if (response.Data == null)
           {
               return null;
           }
           return MapToCRMGuestDTO(response.Data);
        }


        /// <summary>
        /// The mapper copies matching fields, then GuestId takes the source Id. EnableAccountSales
        /// is copied only when the nullable source has a value; otherwise it keeps whatever the
        /// mapper set.
        /// </summary>
        public CRMGuestDTO MapToCRMGuestDTO(GuestDTO item)
        {
            var guestDetail = EntityUtils.Mapper<GuestDTO, CRMGuestDTO>(item);
            guestDetail.GuestId = item.Id;

            if (item.EnableAccountSales != null)
            {
                guestDetail.EnableAccountSales = item.EnableAccountSales.Value;
            }
            GuestMemberInfoDTO memberInfo = item.MemberInfo;
            // Member info fills UserName, Phone, Gender, Birthday and Notes only where the guest's
            // own value is null or empty, so a guest without a phone shows the member's phone.
            // HardwareCode is always taken from member info when member info exists.
            if (memberInfo != null)
            {
                if (string.IsNullOrEmpty(item.UserName))
                {
                    guestDetail.UserName = memberInfo.CustomerName;
                }
                if (string.IsNullOrEmpty(item.Phone))
                {
                    guestDetail.Phone = memberInfo.Phone;
                }
                if (string.IsNullOrEmpty(item.Gender))
                {
                    guestDetail.Gender = memberInfo.Gender;
                }
                if (string.IsNullOrEmpty(item.Birthday))
                {
                    guestDetail.Birthday = memberInfo.Birthday;
                }
                if (string.IsNullOrEmpty(item.Notes))
                {
                    guestDetail.Notes = memberInfo.Notes;
                }
                guestDetail.HardwareCode = memberInfo.HardwareCode;
            }

            return guestDetail;
        }
    }
}
