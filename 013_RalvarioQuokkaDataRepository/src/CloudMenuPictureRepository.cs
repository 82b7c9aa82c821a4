/*
 * Queries the table of cloud menu pictures and their download state. ListColumns supplies the
 * column list that GetColumns draws on in each query. Each finder opens its own connection, runs
 * one select with parameters and returns the mapped rows.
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
    public class CloudMenuPictureRepository : BaseRepository<CloudMenuPicture>, ICloudMenuPictureRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
            "PId",
            "MenuVersion",
            "ItemVersion",
            "ItemCode",
            "CloudAddr",
            "CreatedAt",
            "UpdatedAt",
            "LocalAddr",
            "DownloadStatus",
            "SyncItemAddrAt",
            "RetryTimes",
            "DownloadAt"
            };
        }


        public IEnumerable<CloudMenuPicture> listNotDownloadItems()
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // Rows whose DownloadStatus is 0, 1 or 3 are returned, and any other status value
                // is left out.
                string sQuery = string.Format("select {0} from {1} where DownloadStatus in (0,1,3) ", GetColumns(), GetTableName());
                // Dapper buffers results by default, so the rows are read before the using block
                // disposes the connection.
                return db.Query<CloudMenuPicture>(sQuery);
            }
        }

        public List<CloudMenuPicture> queryByMenuVersion(string menuVersion)
        {


            using (IDbConnection db = base.GetDbConnection())
            {

                // Matches every picture of one menu version. An empty list comes back when none
                // match.
                string sQuery = string.Format("select {0} from {1} where {2} =@MenuVersion ", GetColumns(), GetTableName(), nameof(CloudMenuPicture.MenuVersion));

                return db.Query<CloudMenuPicture>(sQuery, new { @MenuVersion = menuVersion }).ToList();
            }
        }



        public CloudMenuPicture queryByVersion(string itemCode, long version)
        {
            using (IDbConnection db = base.GetDbConnection())
            {

                string sQuery = string.Format("select {0} from {1} where {2} =@ItemCode and {3} =@ItemVersion "
                    , GetColumns(), GetTableName(), nameof(CloudMenuPicture.ItemCode), nameof(CloudMenuPicture.ItemVersion));

                // Looks up one item version by item code and version together. It returns null
                // when no row matches, and the first row Dapper yields when several do.
                return db.Query<CloudMenuPicture>(sQuery, new { @ItemCode = itemCode, @ItemVersion = version }).FirstOrDefault();
            }
        }


    }
}
