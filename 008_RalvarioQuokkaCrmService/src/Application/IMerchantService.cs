/*
 * Declares branch info retrieval: one branch by merchant id and branch id, or a list from
 * ListBranchInfo, which takes no arguments.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;

namespace Ralvario.Quokka.Crm.Service.Application
{
    public interface IMerchantService
    {
        RespMessage<BranchInfoResp> GetBranchInfo(string merchantId, string branchId);

        RespMessage<ItemListRecord<BranchInfoResp>> ListBranchInfo();
    }
}
