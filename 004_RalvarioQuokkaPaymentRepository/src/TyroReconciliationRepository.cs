/*
 * Lists Tyro reconciliation totals for one terminal business day, merchant and terminal with
 * Dapper.
 */
using Dapper;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Repository
{
    public class TyroReconciliationRepository : BaseRepository<TyroReconciliation>, ITyroReconciliationRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "BuzId","MerID","TerminalID","Total","TerminalBusinessDay","CreateAt"
            };
        }

        public IEnumerable<TyroReconciliation> ListByDate(string terminalBusinessDay, int merID, int terminalID)
        {
            using (var conn = GetDbConnection())
            {
                // More than one row can match the same day, merchant and terminal, and all are
                // returned unordered. The day matches only rows stored with exactly the same text.
                return conn.Query<TyroReconciliation>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where TerminalBusinessDay = @TerminalBusinessDay and MerID= @MerID and TerminalID = @TerminalID {GetMerSqlCon()}"
                    , new { TerminalBusinessDay= terminalBusinessDay ,MerID= merID ,TerminalID= terminalID });
            }
        }
    }
}
