/*
 * Wraps the merchant service for branch information and keeps the branch unique id stored as a
 * system parameter. The two read methods throw on a failed service response and map its data to
 * DTOs. The refresh method reads the stored BranchBasicInfo parameters and returns early when a
 * value already exists, unless forced. Otherwise it fetches the current branch, then inserts or
 * updates the parameter with the branch unique id, logging any exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Facade.Dtos.CRM;

namespace Ralvario.Quokka.Facade.Crm;

public class MerchantFacade
{
    [Inject]
    public IMerchantService MerchantService { get; set; }
    [Inject]
    public ISysParameterService sysParameterService { get; set; }
    public BranchInfoDTO GetBranchInfo(string merchantId,string branchId)
    {
        var resp = MerchantService.GetBranchInfo(merchantId, branchId);
        // A failed response becomes a MessageException carrying the service message, and nothing
        // is mapped.
        if (!resp.isSuccess())
        {
            throw new MessageException(resp.Message);
        }
        return EntityUtils.Mapper<BranchInfoResp, BranchInfoDTO>(resp.Data);
    }

    public IList<BranchInfoDTO> ListBranchInfo()
    {
        var resp = MerchantService.ListBranchInfo();
        if (!resp.isSuccess())
        {
            throw new MessageException(resp.Message);
        }
        return EntityUtils.MapperList<BranchInfoResp, BranchInfoDTO>(resp.Data.RecordList);
    }

    public void RefreshBranchBasicInfo(bool forceRefresh)
    {
        try
        {
            // Only the first parameter of the BranchBasicInfo type is ever read or updated.
            var sysParameters = sysParameterService.ListByParamType(Ralvario.Quokka.DataModel.Data.SysParamTypeEnum.BranchBasicInfo);
            // Skips the refresh only when a first parameter exists, its value is non-empty, and
            // forceRefresh is false. An empty stored value triggers a refresh even without force.
            if (sysParameters.Count() > 0 && !string.IsNullOrEmpty(sysParameters.ToList().First().ParamValue) &&
                !forceRefresh)
            {
                return;
            }

            var merchantId = RequestContext.MerchantId;
            var branchId = RequestContext.BranchId;
            var branchInfo = MerchantService.GetBranchInfo(merchantId, branchId);
            // A null or failed response ends the refresh silently, keeping whatever value is
            // stored.
            if (branchInfo == null || !branchInfo.isSuccess()) return;
            var branchUniqueId = branchInfo.Data.branchUniqueId;
            // A unique id of 0 is treated as absent, so it is never written.
            if (branchUniqueId == 0) return;
            // insert
            if (sysParameters == null || sysParameters.Count() == 0)
            {
                sysParameterService.Add(new SysParameter()
                {
                    ParamCode = ("BRANCH_UNIQUE_ID"),
                    ParamValue = (branchUniqueId.ToString()),
                    ParamType = Ralvario.Quokka.DataModel.Data.SysParamTypeEnum.BranchBasicInfo
                });
            }
            else
            {
                // The existing record is overwritten in place, and its code is reset to
                // BRANCH_UNIQUE_ID whatever it held before.
                var sysParameter = sysParameters.ToList().First();
                sysParameter.ParamCode = "BRANCH_UNIQUE_ID";
                sysParameter.ParamValue = branchUniqueId.ToString();
                sysParameterService.UpdateById(sysParameter, sysParameter.ParamCode,null);
            }
        }
        catch (Exception e)
        {
            LogHelper.Error(e);
        }
    }
}
