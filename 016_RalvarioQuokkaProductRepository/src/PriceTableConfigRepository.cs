/*
 * Stores price table configurations: a code, name and version, rounding and cent-off settings, a
 * price type with rate and amount, and the item codes, category codes, channels and item types
 * they apply to. Besides the inherited behaviour, it can set a configuration's Status and list the
 * configurations whose Status is 0.
 */
using System.Collections.Generic;
using Dapper;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Product.Repository
{
    public class PriceTableConfigRepository : BaseRepository<PriceTableConfig>, IPriceTableConfigRepository
    {
        public override string[] ListColumns()
        {
            return new[]
            {
                "PriceTableCode",
                "PriceTableName",
                "Version",
                "RoundingType",
                "CentOff",
                "PriceType",
                "Rate",
                "Amount",
                "ItemCodes",
                "CategoryCodes",
                "Channels",
                "ItemTypes"
            };
        }

        /// <summary>
        /// Sets Status for one price table code. The row count from Execute is discarded, so an
        /// unknown code changes nothing and raises no error.
        /// </summary>
        public void updateStatus(string priceTableCode, int status)
        {
            // Status is not in ListColumns, so this statement and the filter in ListAllValidConfig
            // are the only places here that use it.
            var sql = "UPDATE PriceTableConfig SET Status = @status WHERE PriceTableCode = @priceTableCode;";
            using (var conn = GetDbConnection())
            {
                conn.Execute(sql,
                    new
                    {
                        priceTableCode = priceTableCode,
                        status = status
                    });
            }
        }

        public IEnumerable<PriceTableConfig> ListAllValidConfig()
        {
            using (var conn = GetDbConnection())
            {
                // Only rows with Status = 0 count as valid. Any other value written by
                // updateStatus removes a configuration from this list.
                return conn.Query<PriceTableConfig>($"select {GetColumns()} from {GetTableName()} where Status = 0" +
                                                    $" {GetMerSqlCon()}");
            }
        }
    }
}
