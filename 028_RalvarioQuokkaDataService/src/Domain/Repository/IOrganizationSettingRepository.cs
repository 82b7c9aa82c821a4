/*
 * Extends IBaseRepository for OrganizationSetting with a default-setting getter and one write that
 * changes the license code and the online-order and reservation flags for a merId and branId.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IOrganizationSettingRepository : IBaseRepository<OrganizationSetting>
{
    void ChangeLicenseCode(string merId, bool enableOnlineOrder, bool enableReservation, string branId, string licenseCode);
    OrganizationSetting GetDefaultOrgSetting();
 
}
