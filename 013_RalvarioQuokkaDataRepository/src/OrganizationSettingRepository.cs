/*
 * Reads and writes organization setting rows through the shared generic repository, adding a
 * partial update for licence and feature flags and a lookup that treats the first stored row as
 * the default.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository
{
    public class OrganizationSettingRepository : BaseRepository<OrganizationSetting>, IOrganizationSettingRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {"MerId", "BranId", "Live", "EncryptSystemToken", "BranchZoneId", "LicenseCode",
                "SysDeployModel", "EnableServer", "EnableOnlineOrder", "EnableReservation", "Currency", "Iso2","Iso3", "ConfigType"
            };
        }

        public override bool IsTracking()
        {
            return false;
        }

        public override bool IsBranchData()
        {
            return false;
        }

        /// <summary>
        /// Writes only LicenseCode, EnableOnlineOrder and EnableReservation on the row keyed by
        /// branId, with merId handed to the base update as its last argument.
        /// </summary>
        public void ChangeLicenseCode(string merId, bool enableOnlineOrder, bool enableReservation, string branId, string licenseCode)
        {
            this.UpdatePartialById(branId, new string[] { "LicenseCode", "EnableOnlineOrder", "EnableReservation" }, new { LicenseCode = licenseCode, EnableOnlineOrder = enableOnlineOrder, EnableReservation = enableReservation }, merId);
        }

        public OrganizationSetting GetDefaultOrgSetting()
        {
            var settings = this.ListAll();

            // Null and empty results both give null, so callers must check before use; otherwise
            // the result is whichever row ListAll enumerates first.
            if (settings == null || settings.Count() == 0)
            {
                return null;
            }

            return settings.First();
        }
    }
}
