/*
 * Holds download records for configuration pictures, each with a PictureType and a
 * RelatedPictureId. It lists the records still due for download using the same status filter as
 * the cloud menu picture repository.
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
    public class ConfigPictureDownloadRepository : BaseRepository<ConfigPictureDownload>, IConfigPictureDownloadRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
            "PId",
            "RelatedPictureId",
            "CloudAddr",
            "CreatedAt",
            "UpdatedAt",
            "LocalAddr",
            "DownloadStatus",
            "RetryTimes",
            "DownloadAt",
            "PictureType"
            };
        }


        public IEnumerable<ConfigPictureDownload> listNotDownloadItems()
        {
            using (IDbConnection db = base.GetDbConnection())
            {
                // Status values 0, 1 and 3 are selected, and rows in any other status are skipped.
                // Dapper buffers the result before the connection closes.
                string sQuery = string.Format("select {0} from {1} where DownloadStatus in (0,1,3) ", GetColumns(), GetTableName());
                return db.Query<ConfigPictureDownload>(sQuery);
            }
        }

    }
}
