/*
 * Stores discount schemas and replaces the whole set in one step. replaceAll clears the current
 * rows, prepares each new schema's ID and inserts them all within a UnitOfWork.
 */
using Dapper;
using System.Collections.Generic;
using System.Text;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Repository
{
    public class DiscountSchemaRepository : BaseRepository<DiscountSchema>, IDiscountSchemaRepository
    {
        public override string[] ListColumns()
        {
            return new string[]
            {
                "SchemaCode",
                "SchemaName",
                "Rate",
                "Kind",
                "Active",
                "CreateBy",
                "CreateAt"
            };
        }

        public void replaceAll(List<DiscountSchema> discountSchemas)
        {
            using (var trans = new UnitOfWork())
            {

                // The clear must come before the insert so old schemas do not remain alongside the
                // new ones. Dapper runs the INSERT once per schema, and Complete runs only after
                // all of them succeed.
                this.clearItems();
                discountSchemas.ForEach(x => x.AutoSetupID());

                using (var db = base.GetDbConnection())
                {
                    StringBuilder strSql = new StringBuilder();
                    string insertSql = string.Format("INSERT INTO {0}({1}) VALUES({2})", GetTableName(), GetInsertColumns(), GetInsertColumnParams());
                    db.Execute(insertSql, discountSchemas);
                }
                trans.Complete();
            }
        }
    }
}
