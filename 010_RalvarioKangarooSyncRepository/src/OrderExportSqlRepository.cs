using Dapper;
using System.Collections;
using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Repository
{
    public class OrderExportSqlRepository : Infrastructure.Common.DDD.AbstractRepository
    {
        /// <summary>
        /// Lists all print-task rows that belong to a BaaS order by joining through PrintJob.BusinessNo.
        /// PrintTask has no BusinessNo column – the link is JobId → PrintJob.JobId → PrintJob.BusinessNo.
        /// </summary>
        /// <param name="orderNo">BaaS order number (PrintJob.BusinessNo).</param>
        /// <returns>Rows of printertask fields whose JobId belongs to that BaaS order.</returns>
        public IList<IDictionary<string, object>> ListPrinterTasksByOrderNo(string orderNo)
        {
            using (var conn = GetDbConnection())
            {
                var results = new List<IDictionary<string, object>>();
                // An order number with no matching print jobs yields an empty list, not null.
                foreach (var row in conn.Query(
                    @"SELECT * FROM printertask 
                WHERE JobId IN (SELECT JobId FROM printjob WHERE BusinessNo=@orderNo)",
                    new { orderNo }))
                {
                    // Each Dapper row is copied into a plain dictionary so callers get a mutable,
                    // ordinary map that does not depend on Dapper's dynamic row type; keys are the
                    // column names returned by SELECT *.
                    var dict = new Dictionary<string, object>();
                    foreach (var kvp in (IDictionary<string, object>)row)
                    {
                        dict[kvp.Key] = kvp.Value;
                    }
                    results.Add(dict);
                }
                return results;
            }
        }
    }
}
