/*
 * Finds cloud menu version records by version string or by notify status. Each lookup is one
 * select with parameters, built from the ListColumns list.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class CloudMenuVersionRepository : BaseRepository<CloudMenuVersion>, ICloudMenuVersionRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                 "PId","MenuId","MenuVersion","MenuDisplayName","MenuDescription","CreatedAt","UpdatedAt","EffectiveTime","ConfirmFinishAt","PicDownloadAt","UpdateStaus","FailedCount"
                 ,"VersionName"
                 ,"NotifyStatus"
            };
        }


        public CloudMenuVersion getByVersion(string menuVersion)
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // Several rows can share a MenuVersion. Ordering by PId descending makes
                // FirstOrDefault return the one with the highest PId, or null when none match.
                string sQuery = string.Format("select {0} from {1} where {2} =@MenuVersion order by PId desc ", GetColumns(), GetTableName(), nameof(CloudMenuVersion.MenuVersion));
                return db.Query<CloudMenuVersion>(sQuery, new { @MenuVersion = menuVersion }).FirstOrDefault();

            }
        }


        public List<CloudMenuVersion> getNonNotifyVersion(bool notifyStatus)
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // Returns the rows whose NotifyStatus equals the argument, oldest CreatedAt first,
                // so callers get them in creation order.
                string sQuery = string.Format("select {0} from {1} where {2} =@NotifyStatus order by CreatedAt ", GetColumns(), GetTableName(), nameof(CloudMenuVersion.NotifyStatus));
                return db.Query<CloudMenuVersion>(sQuery, new { @NotifyStatus = notifyStatus })?.ToList();

            }
        }
    }
}
