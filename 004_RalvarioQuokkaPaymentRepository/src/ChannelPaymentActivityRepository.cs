/*
 * Reads channel payment records with Dapper. Each method opens its own connection, builds a select
 * from the inherited column list and table name, and binds the caller's values as named
 * parameters. Most queries append the inherited GetMerSqlCon() fragment after their own
 * conditions, but the time-range query for LinkToDevice 3 or 4 does not. Single-record lookups
 * take the first row and return null when nothing matches. "Latest" means the highest BuzId, or
 * for the IDNo lookup the newest PaymentTime.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Payment.Service.Domain;

namespace Ralvario.Quokka.Payment.Repository
{
    public class ChannelPaymentActivityRepository : BaseRepository<ChannelPaymentActivity>, IChannelPaymentRecordRepository
    {
        /// <summary>
        /// Column names are plain strings, so a renamed entity property or table column is not
        /// caught at compile time.
        /// </summary>
        public override string[] ListColumns()
        {
            return new string[]{"BuzId", "OrderNo", "OrderVersion", "TableNo", "OpName", "MachineID", "Surcharge", "Tips", 
                "Amount", "RealAmount", "Currency", "Channel", "LinkToDevice", "PaymentTime", "ChannelReturnCode", 
                "ChannelOrderId", "CodeUrl", "Rate", "CustomerInfo", "SuccessTime", "Status", "SessionId", "IDNo",
                "LinkRecvIDNo", "LinkBuzId", "Notes", "RefundGst", "SpecialCharge", "PayPurpose"
                };
        }

        /// <summary>
        /// Filters by order number, version and channel, and drops every row whose Status is 3
        /// whatever its other values.
        /// </summary>
        public IEnumerable<ChannelPaymentActivity> ListValidPaymentActivity(string orderNo, string orderVersion ,string channel)
        {
            using (var conn = GetDbConnection())
            {
                string sql = "";
                sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo and OrderVersion= @OrderVersion and Channel = @Channel and Status!=3 {GetMerSqlCon()}";

                // Dapper's Query buffers rows by default, so the result is fully read before the
                // using block disposes the connection.
                return conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo, OrderVersion = orderVersion, Channel = channel });
            }
        }

        /// <summary>
        /// Neither the order version nor the status narrows this query, unlike
        /// ListValidPaymentActivity, so every row on the channel for the order is returned.
        /// </summary>
        public IEnumerable<ChannelPaymentActivity> ListOrderPaymentActivity(string orderNo, string channel)
        {
            using (var conn = GetDbConnection())
            {
                string sql = "";
                sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo and Channel = @Channel {GetMerSqlCon()}";

                return conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo, Channel = channel });
            }
        }

        /// <summary>
        /// Broadest per-order lookup: every channel, version and status for the order number.
        /// </summary>
        public IEnumerable<ChannelPaymentActivity> ListOrderPaymentActivity(string orderNo)
        {
            using (var conn = GetDbConnection())
            {
                string sql = "";
                sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo {GetMerSqlCon()}";

                return conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo });
            }
        }

        public ChannelPaymentActivity SelectPaymentActivityByChannelOrderId(string orderNo, string orderVersion, string chenelOrderId, string channel)
        {
            using (var conn = GetDbConnection())
            {
                // There is no ORDER BY, so if several rows share these four values, the one
                // returned is whichever the database yields first.
                string sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo and OrderVersion=@OrderVersion  and ChannelOrderId = @ChannelOrderId and Channel = @Channel {GetMerSqlCon()}";
                var pymentActivity = conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo, OrderVersion = orderVersion, ChannelOrderId = chenelOrderId, Channel = channel }).FirstOrDefault();

                return pymentActivity;
            }
        }

        /// <summary>
        /// Both time bounds are inclusive, status must be 1 and LinkToDevice 3 or 4. No
        /// GetMerSqlCon() fragment is appended, so only these conditions narrow the rows.
        /// </summary>
        public IEnumerable<ChannelPaymentActivity> ListAllMerchantRepairRoyalPaymentActivity(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                string sql = $"select {GetColumns()} from {GetTableName()} " +
                    $"where PaymentTime >= @StartTime and PaymentTime <= @EndTime and Status = 1 " +
                    $"and LinkToDevice in (3, 4)";
                return conn.Query<ChannelPaymentActivity>(sql, new { StartTime = startTime , EndTime = endTime });
            }
        }

        public ChannelPaymentActivity SelectLatestPaymentActivity(string orderNo, string orderVersion, string channel)
        {
            using (var conn = GetDbConnection())
            {
                // Sorting by BuzId descending makes FirstOrDefault pick the highest id. Rows with
                // BuzId 5, 9 and 7 give the one with 9, and no match gives null.
                string sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo and OrderVersion= @OrderVersion and Channel = @Channel {GetMerSqlCon()} ORDER BY BuzId DESC";
                var paymentActivity = conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo, OrderVersion = orderVersion, Channel = channel }).FirstOrDefault();

                return paymentActivity;
            }
        }

        /// <summary>
        /// Same selection as SelectLatestPaymentActivity, but across all order versions of the
        /// order.
        /// </summary>
        public ChannelPaymentActivity QueryLatestPaymentActivity(string orderNo, string channel)
        {
            using (var conn = GetDbConnection())
            {
                string sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo and Channel = @Channel {GetMerSqlCon()} ORDER BY BuzId DESC";
                var paymentActivity = conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo, Channel = channel }).FirstOrDefault();

                return paymentActivity;
            }
        }

        public IEnumerable<ChannelPaymentActivity> ListEFTPaymentActivity(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                // Both bounds are inclusive, so a row stamped exactly at endTime is included;
                // LinkToDevice must be 1.
                string sql = $"select {GetColumns()} from {GetTableName()} " +
                    $"where PaymentTime >= @StartTime and PaymentTime <= @EndTime " +
                    $"and LinkToDevice in (1) {GetMerSqlCon()}";
                return conn.Query<ChannelPaymentActivity>(sql, new { StartTime = startTime, EndTime = endTime });
            }
        }

        public ChannelPaymentActivity SelectPaymentActivityBySessionId(string sessionId)
        {
            using (var conn = GetDbConnection())
            {
                // There is no ORDER BY, so duplicate session ids yield whichever matching row the
                // database returns first.
                string sql = $"select {GetColumns()} from {GetTableName()} where SessionId = @SessionId {GetMerSqlCon()}";
                var pymentActivity = conn.Query<ChannelPaymentActivity>(sql, new { SessionId = sessionId }).FirstOrDefault();

                return pymentActivity;
            }
        }

        public ChannelPaymentActivity SelectPaymentActivityByIDNo(string orderNo, string channel, string idNo)
        {
            using (var conn = GetDbConnection())
            {
                // Newest PaymentTime wins and BuzId breaks ties. Two rows with the same time and
                // BuzId 12 and 15 give the one with 15.
                string sql = $"select {GetColumns()} from {GetTableName()} where OrderNo = @OrderNo and Channel = @Channel and IDNo = @IDNo  " +
                    $"{GetMerSqlCon()} ORDER BY PaymentTime DESC,BuzId DESC";
                var pymentActivity = conn.Query<ChannelPaymentActivity>(sql, new { OrderNo = orderNo, Channel = channel, IDNo = idNo }).FirstOrDefault();

                return pymentActivity;
            }
        }
    }
}
