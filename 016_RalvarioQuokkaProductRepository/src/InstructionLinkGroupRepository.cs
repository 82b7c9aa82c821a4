/*
 * Reads and deletes instruction link groups for menu items, each row keyed by item code and kind
 * and optionally tied to a sub-group code. Lookups by item or by sub-group return the whole match
 * list, while removal deletes by the item code and kind pair.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Repository;
using Dapper;

namespace Ralvario.Quokka.Product.Repository
{
    public class InstructionLinkGroupRepository : BaseRepository<InstructionLinkGroup>, IInstructionLinkGroupRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ItemCode", "Kind", "SubGroupCode", "SingleChoice", "MinNumberOfChoice", "MaxNumberOfChoice", "PosSupportsQuantityLimit", "PosSupportsDefaultSelection" };
        }

        public IList<InstructionLinkGroup> ListMenuInstructionGroups(string itemCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where ItemCode = @ItemCode {GetMerSqlCon()}";

                // AsList turns the buffered result into the IList the interface requires; an item
                // with no groups gives an empty list, not null.
                return context.Query<InstructionLinkGroup>(sql, new { ItemCode = itemCode }).AsList();
            }
        }

        public IList<InstructionLinkGroup> ListMenuInstructionBySubGroup(string subGroupCode)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"select {GetColumns()} from {GetTableName()} where SubGroupCode = @SubGroupCode {GetMerSqlCon()}";

                return context.Query<InstructionLinkGroup>(sql, new { SubGroupCode = subGroupCode }).AsList();
            }
        }

        /// <summary>
        /// Deletes every group row for the item with that kind, and does nothing if none match;
        /// InstructionLinkRepository.RemoveMenuInstructionLinksByGroup deletes links by the same
        /// ItemCode and Kind pair.
        /// </summary>
        public void RemoveMenuInstructionGroup(string itemCode, int kind)
        {
            using (var context = GetDbConnection())
            {
                var sql = $"DELETE FROM {GetTableName()} WHERE ItemCode = @ItemCode AND Kind=@Kind {GetMerSqlCon()}";

                context.Execute(sql, new { ItemCode = itemCode, Kind = kind });
            }
        }
    }
}
