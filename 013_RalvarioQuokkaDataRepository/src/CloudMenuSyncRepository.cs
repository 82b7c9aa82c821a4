/*
 * Keeps a single cloud-menu sync record. GetMenu returns the first stored row, or creates and
 * stores a default one. EnableCloudMenu reads that record's current version to decide whether a
 * cloud menu is in effect.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class CloudMenuSyncRepository : BaseRepository<CloudMenuSync>, ICloudMenuSyncRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
      "PId",
      "CurrentVersion",
      "NextVersion",
      "NextVersionStep",
      "NextVersionEffectiveTime",
      "CreatedAt",
      "UpdatedAt",
      "NextVersionFilePath",
      "CurrentVersionName",
      "NextVersionName",
      "NextVersionNotifyAt",
      "CurrentVersionConfirmAt",
      "CurrentVerPicDownloadAt",
      "CanModifyCloudMenu"
            };
        }

        public CloudMenuSync GetMenu()
        {
            IEnumerable<CloudMenuSync> rs = ListAll();
            // When rows exist, the first in ListAll's order is used and any further rows are
            // ignored.
            if (rs.Count() > 0)
            {
                return rs.First();
            }
            // With no row stored, a new record is added and returned. It has CurrentVersion "0"
            // and both timestamps set to local now, so later calls find it.
            CloudMenuSync cloudMenuSync = new CloudMenuSync();
            cloudMenuSync.CreatedAt = System.DateTime.Now;
            cloudMenuSync.UpdatedAt = System.DateTime.Now;
            cloudMenuSync.CurrentVersion = "0";
            base.Add(cloudMenuSync);
            return cloudMenuSync;


        }

        public bool EnableCloudMenu()
        {
            // Because GetMenu may insert the default record, this check can write to the database
            // on first use. It returns false for a null, empty or "0" version, and true for
            // anything else, e.g. "12".
            CloudMenuSync cloudMenuSync = GetMenu();

            if (string.IsNullOrEmpty(cloudMenuSync.CurrentVersion))
            {
                return false;
            }
            if (cloudMenuSync.CurrentVersion == "0")
            {
                return false;
            }
            return true;

        }
    }
}
