/*
 * Declares organization-setting operations: reading the local license for the current context or
 * for a given merchant and branch (either may return null), refreshing it, adding or updating a
 * setting, and initializing branch contexts.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Application;

public  interface  IOrganizationSettingService: IBaseService<OrganizationSetting>
{
    OrganizationLicense? GetLocalLicenseSetting();
    OrganizationLicense? GetLocalLicenseSetting(string merchantId, string branchId);
    OrganizationLicense? RefreshLocalLicenseInfo();

    void AddOrUpdateOrgSetting(OrganizationSetting orgSetting);

    void InitBranchContexts();
}
