/*
 * Stores picture metadata rows through the generic repository, with partial updates for the image
 * locations and the sort code and a bulk replacement of the whole table.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using System.Collections.Generic;
using Dapper;
using System.Data;

namespace Ralvario.Quokka.Data.Repository
{
    public class PictureMetaRepository : BaseRepository<PictureMeta>, IPictureMetaRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "MetaId", "MetaType", "PicturePath", "PictureCloudAddr", "SortCode", "Disabled", "UpdateAt" };
        }

        public void UpdateMetaItemImage(string metaId, string picturePath, string pictureCloudAddr)
        {
            // Only PicturePath and PictureCloudAddr are listed for the partial update of the row
            // keyed by metaId.
            this.UpdatePartialById(metaId, new string[] { "PicturePath", "PictureCloudAddr" }, new { PicturePath = picturePath, PictureCloudAddr = pictureCloudAddr }, null);
        }

        public void UpdateOrderIndex(string metaId, string sortCode)
        {
            // SortCode is a string column, so the sort position arrives as text rather than a
            // number.
            this.UpdatePartialById(metaId, new string[] { "SortCode" }, new { SortCode = sortCode }, null);
        }

        public void replaceAll(List<PictureMeta> pictureMetas)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // Clearing before inserting leaves only the given items; each gets AutoSetupID
                // before the per-item insert, and Complete is reached only if neither step throws.
                this.clearItems();
                pictureMetas.ForEach(x => x.AutoSetupID());
                using (var conn = this.GetDbConnection())
                {
                    var insertSql = $"INSERT INTO {this.GetTableName()}({this.GetInsertColumns()}) VALUES({this.GetInsertColumnParams()})";
                    conn.Execute(insertSql, pictureMetas, null, null, CommandType.Text);
                }
                unitOfWork.Complete();
            }
        }
    }
}
