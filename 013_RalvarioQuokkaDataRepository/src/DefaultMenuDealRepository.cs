/*
 * Stores default menu deals. Selects use every column from ListColumns, including PId, while the
 * overridden insert column and parameter lists leave PId out. replaceAll relies on those overrides
 * when it clears the stored deals and inserts the new list inside a UnitOfWork.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class DefaultMenuDealRepository : BaseRepository<DefaultMenuDeal>, IDefaultMenuDealRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                "PId",
                "DealType",
                "MenuItemCode",
                "CreatedAt",
                "UpdatedAt"
            };
        }
        /// <summary>
        /// The same four names must appear here and in GetInsertColumnParams, in the same order.
        /// Otherwise the INSERT columns and parameters stop lining up.
        /// </summary>
        protected override string GetInsertColumns()
        {
            var columns = new[]
             {
                "DealType",
                "MenuItemCode",
                "CreatedAt",
                "UpdatedAt"
             };
            return GetInsertColumns(columns, false);
        }
        protected override string GetInsertColumnParams()
        {
            var columns = new[]
            {
                "DealType",
                "MenuItemCode",
                "CreatedAt",
                "UpdatedAt"
             };
            return GetInsertColumnParams(columns, false);
        }

        public void replaceAll(List<DefaultMenuDeal> defaultMenuDeals)
        {
            using (var trans = new UnitOfWork())
            {

                // Clearing first means the stored deals become exactly the given list. Each deal
                // gets AutoSetupID before insertion.
                this.clearItems();
                defaultMenuDeals.ForEach(x => x.AutoSetupID());

                using (IDbConnection db = base.GetDbConnection())
                {
                    StringBuilder strSql = new StringBuilder();
                    string insertSql = string.Format("INSERT INTO {0}({1}) VALUES({2})", GetTableName(), GetInsertColumns(), GetInsertColumnParams());
                    // One INSERT runs per deal through Dapper, and if any throws, Complete is
                    // skipped. An empty list inserts nothing after the clear.
                    db.Execute(insertSql, defaultMenuDeals);
                }
                trans.Complete();
            }
           
        }
    }
}
