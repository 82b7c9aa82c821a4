/*
 * Fetches branch details from the pos-merchant routes on ServiceUrl. GetBranchInfo sends branchId
 * as request data under the merchant's path. ListBranchInfo takes no arguments and GETs the
 * hospitality-branches list without any merchant or branch filter.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using System.Collections.Generic;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class MerchantService : IMerchantService
    {
        public RespMessage<BranchInfoResp> GetBranchInfo(string merchantId, string branchId)
        {
            // branchId is not part of the path, so one merchant route serves every branch, and the
            // branch is chosen by the request value.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos-merchant/{merchantId}/branch-info";
            var requestData = new Dictionary<string, object>
            {
                { "branchId", branchId }
            };

            return new HttpHelper<BranchInfoResp>().HTTPGet(url, requestData);
        }

        /// <summary>
        /// 查询所有商户企业为hospitality的branch信息 PSD
        /// </summary>
        /// <returns></returns>
        public RespMessage<ItemListRecord<BranchInfoResp>> ListBranchInfo()
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/pos-merchant/hospitality-branches";
            
            return new HttpHelper<ItemListRecord<BranchInfoResp>>().HTTPGet(url);
        }
    }
}
