/*
 * Persists order item drafts through the shared base repository. ListColumns names eight columns,
 * and SpeedInsert builds one parameterized insert from that list and runs it once per draft.
 * UpdateDraftStatus writes only the DelFlag column of each draft, keyed by its IDNo within the
 * given order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class OrderItemDraftRepository : BaseRepository<OrderItemDraft>, IOrderItemDraftRepository
    {
        /// <summary>
        /// SpeedInsert appends placeholders in this order and treats DelFlag as the final entry.
        /// </summary>
        public override string[] ListColumns() => new string[] { "OrderNo", "ItemCode", "Qty", "IDNo", "VoidFlag", "CreateAt", "PendingFlag", "DelFlag" };
        public void SpeedInsert(List<OrderItemDraft> orderItems)
        {
            var sqlStr = new StringBuilder(getBatchAddSqlPrex());
            var columns = ListColumns();
            sqlStr.Append(" (");
            foreach (var c in columns)
            {
                sqlStr.Append($"@{c}");
                // A comma follows every placeholder except the one for DelFlag, so DelFlag must
                // stay last in ListColumns or the list loses a separator. With the list above the
                // result is (@OrderNo, @ItemCode, ..., @DelFlag).
                if (c != "DelFlag")
                {
                    sqlStr.Append(", ");
                }
            }
            sqlStr.Append(")");
            var sql = sqlStr.ToString();
            // The SQL text is built once and reused. Each draft runs as its own statement, so an
            // empty list executes nothing.
            foreach (var item in orderItems)
            {
                DynamicParameters parameters = new DynamicParameters(
                    new Dictionary<string, dynamic>
                    {
                        {"@OrderNo", item.OrderNo},
                        {"@ItemCode", item.ItemCode},
                        {"@Qty", item.Qty},
                        {"@IDNo", item.IDNo},
                        {"@VoidFlag", item.VoidFlag},
                        {"@CreateAt", item.CreateAt},
                        {"@PendingFlag", item.PendingFlag},
                        {"@DelFlag", item.DelFlag}
                    });
                execSql(sql, parameters);
            }
        }
        public void UpdateDraftStatus(string orderNo, List<OrderItemDraft> orderItems)
        {
            using (var conn = GetDbConnection())
            {
                foreach (var item in orderItems)
                {
                    // Only DelFlag is written, taken from the draft itself and matched by its IDNo
                    // within orderNo.
                    UpdatePartialById(item.IDNo.ToString(), new[] { "DelFlag" }, item, orderNo);
                }
            }
        }
    }
}
