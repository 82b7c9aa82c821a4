/*
 * Looks up EFT merchant receipts by transaction id with Dapper. It returns either the newest
 * receipt for one id or all receipts for a set of ids, and both queries append the inherited
 * GetMerSqlCon() condition.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;
namespace Ralvario.Quokka.Payment.Repository
{
    public class EftMerReceiptRepository : BaseRepository<EftMerReceipt>, IEftMerReceiptRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "BuzId", "MerchantReceipt", "SignatureRequired", "MachineID", "TransactionId", "CreateAt", "Seq"
            };
        }

        public EftMerReceipt GetEftMerReceiptByTransId(string transactionId)
        {
            using (var conn = GetDbConnection())
            {
                // Newest CreateAt wins, with the higher BuzId breaking ties between rows created
                // at the same time. The result is null when no receipt exists.
                return conn.Query<EftMerReceipt>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where TransactionId = @TransactionId {GetMerSqlCon()} ORDER BY CreateAt DESC,BuzId DESC",
                    new { TransactionId = transactionId }).FirstOrDefault();
            }
        }

        public IEnumerable<EftMerReceipt> ListEftMerReceiptByTransIds(IEnumerable<string> transactionIds)
        {
            using (var conn = GetDbConnection())
            {
                // Dapper expands the IN parameter into one parameter per id. Several receipts for
                // the same id are all returned, in no set order.
                return conn.Query<EftMerReceipt>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where TransactionId IN @TransactionIds {GetMerSqlCon()}",
                    new { TransactionIds = transactionIds });
            }
        }
    }
}
