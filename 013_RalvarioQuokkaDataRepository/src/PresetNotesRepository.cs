using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;
using System.Data;
using Dapper;

namespace Ralvario.Quokka.Data.Repository
{
    /// <summary>
    /// Repository for preset order notes grouped by NoteGroupCode.
    /// </summary>
    public class PresetNotesRepository : BaseRepository<PresetNotes>, IPresetNotesRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId", "NoteGroupCode", "Notes1", "Notes2", "Notes3", "Notes4", "Active", "OrderIndex" };
        }

        /// <summary>
        /// Sorts by OrderIndex and then BuzId, so notes with equal indexes still come back in a
        /// stable order.
        /// </summary>
        public IEnumerable<PresetNotes> ListByGroup(string noteGroupCode)
        {
            using (var conn = this.GetDbConnection())
            {
                var sql = $"SELECT {this.GetColumns()} FROM {this.GetTableName()} where NoteGroupCode =@NoteGroupCode {this.GetMerSqlCon(null)} ORDER BY OrderIndex,BuzId";
                return conn.Query<PresetNotes>(sql, new { NoteGroupCode = noteGroupCode }, null, true, null, CommandType.Text);
            }
        }

        /// <summary>
        /// The numeric id is turned into a string because the base partial update takes string ids;
        /// the note is updated under the group it is stored in.
        /// </summary>
        public void UpdateOrderIndex(long buzId, int orderIndex)
        {
            var groupCode = ListAll().FirstOrDefault(x => x.BuzId == buzId)?.NoteGroupCode ?? "";
            this.UpdatePartialById(buzId+"", new string[] { "OrderIndex" },new { OrderIndex = orderIndex },groupCode);
        }
    }
}
