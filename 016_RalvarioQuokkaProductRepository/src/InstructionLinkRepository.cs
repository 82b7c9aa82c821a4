/*
 * Lists and deletes instruction links, the per-item entries with code, kind, quantity and pricing
 * columns. Links for several items come back from a single query, grouped by item, and deletion
 * works on one item and kind at a time.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Dapper;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Config;

namespace Ralvario.Quokka.Product.Repository
{
    public class InstructionLinkRepository : BaseRepository<InstructionLink>, IInstructionLinkRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ItemCode", "Code", "Kind", "Qty", "Price", "Condition", "ID", "MaximunCharge", "IsDefault","MultiPrice","DefaultPriceKind"};
        }

        public IEnumerable<InstructionLink> ListMenuInstructionLinks(IEnumerable<string> itemCodes)
        {
            using (var context = GetDbConnection())
            {
                // Ordering by ItemCode first keeps each item's links together, and GetOrderId()
                // then sets the order within an item; the GetMerSqlCon() text sits before ORDER BY
                // so the clause order stays valid.
                var sql = $"select {GetColumns()} from {GetTableName()} where ItemCode IN @ItemCodes {GetMerSqlCon()} ORDER BY ItemCode,{GetOrderId()}";

                return context.Query<InstructionLink>(sql, new { ItemCodes = itemCodes});
            }
        }

        /// <summary>
        /// Removes all links of one kind from an item, using the same key as
        /// InstructionLinkGroupRepository.RemoveMenuInstructionGroup.
        /// </summary>
        public void RemoveMenuInstructionLinksByGroup(string itemCode, int kind)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"DELETE FROM {GetTableName()} WHERE ItemCode = @ItemCode AND Kind=@Kind {GetMerSqlCon()}";

                context.Execute(sql, new { ItemCode = itemCode,Kind = kind });
            }
        }
    }
}
