/*
 * Reads EFT transaction rows with Dapper by transaction id, by order number, or by machine, Seq
 * and a creation time window. Each query ends with the inherited GetMerSqlCon() condition.
 * ListTransactionData and GetEftTransactionData run the same filter: the first returns every
 * match, and the second returns only the first match, or null.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Repository
{
    public class EftTransactionActiveRepository : BaseRepository<EftTransactionActive>, IEftTransactionActiveRepository
    {
        public override string[] ListColumns()
        {
            return new string[] {
                "BuzId","EFTPOSType", "OrderNo", "IsRefund", "Result", "ResultText", "PayStatus", "CardType",
                "CustomerReceipt", "TransactionId", "BaseAmount", "TransactionAmount", "TipAmount", "MachineID",
                "EftEnvironment", "CreateAt","Surcharge", "LinklySessionId", "AdditionalData","Seq"
            };
        }

        /// <summary>
        /// A transaction id may appear on more than one row; all of them are returned, in no set
        /// order.
        /// </summary>
        public IEnumerable<EftTransactionActive> ListTransactionData(string transactionId)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<EftTransactionActive>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where TransactionId = @TransactionId {GetMerSqlCon()}",
                    new { TransactionId = transactionId });
            }
        }

        public EftTransactionActive GetEftTransactionData(string transactionId)
        {
            using (var conn = GetDbConnection())
            {
                // There is no ORDER BY, so when several rows share the id, which one comes back
                // depends on the database.
                return conn.Query<EftTransactionActive>($"select {GetColumns()} from {GetTableName()} where TransactionId =@TransactionId {GetMerSqlCon()}",
                    new { TransactionId = transactionId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Payments and refunds for the order both come back, since IsRefund is not filtered.
        /// </summary>
        public IEnumerable<EftTransactionActive> ListTransactionDataByOrder(string orderNo)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<EftTransactionActive>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where OrderNo = @OrderNo {GetMerSqlCon()}",
                    new { OrderNo = orderNo });
            }
        }

        public IEnumerable<EftTransactionActive> ListTransactionDataByTime(string machineId, DateTime startTime, DateTime endTime, int Seq)
        {
            using (var conn = GetDbConnection())
            {
                // The window is half-open: CreateAt equal to startTime is included and equal to
                // endTime is excluded. Consecutive windows of 00:00–06:00 and 06:00–12:00
                // therefore never return the same row.
                return conn.Query<EftTransactionActive>(
                    $"SELECT {GetColumns()} FROM {GetTableName()} where MachineId=@MachineId AND Seq=@Seq AND CreateAt>=@StartTime AND CreateAt<@EndTime {GetMerSqlCon()}"
                    , new { MachineId = machineId, Seq = Seq ,StartTime = startTime, EndTime = endTime });
            }
        }
    }
}
