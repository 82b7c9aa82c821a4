/*
 * Reads Tyro reconciliation lines for one terminal business day, merchant and terminal with
 * Dapper. It writes back only their reconciliation outcome.
 */
using Dapper;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Repository
{
    public class TyroReconcilTransactionRepository : BaseRepository<TyroReconcilTransaction>, ITyroReconcilTransactionRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
               "BuzId","TerminalBusinessDay","MerId","TerminalID","Amount","CardType","MerchantReference"
               ,"LocalDateTime","TransType"
               ,"TyroReference","ReconcilResult","ReconcilNote","CreateAt","UpdateAt"
            };
        }

        public IEnumerable<TyroReconcilTransaction> ListReconcilTransactions(string terminalBusinessDay,int merId, int terminalID)
        {
            using (var conn = GetDbConnection())
            {
                // terminalBusinessDay is compared as the exact string given, so only rows stored
                // with the same text match.
                return conn.Query<TyroReconcilTransaction>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where TerminalBusinessDay = @TerminalBusinessDay and MerID= @MerID and TerminalID = @TerminalID {GetMerSqlCon()}", 
                    new { TerminalBusinessDay= terminalBusinessDay ,MerID= merId,TerminalID= terminalID});
            }
        }

        public void UpdateReconcilResult(TyroReconcilTransaction transaction)
        {
            // The row is addressed by BuzId as text, and only ReconcilResult, ReconcilNote and
            // UpdateAt are named. The caller must therefore set UpdateAt itself, and other changed
            // properties of transaction are not passed as columns.
            UpdatePartialById(transaction.BuzId.ToString(), new string[] { "ReconcilResult", "ReconcilNote", "UpdateAt" }, transaction);
        }
    }
}
