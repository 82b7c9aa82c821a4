/*
 * Tracks per-order push progress rows: it pages through records, sets one flag column for many
 * orders, picks rows to push again and resets flags. ListRecords and GetRePush share the condition
 * XeroInvoiceFlag = 0 with PushTime equal to 7. ListRecords also takes every row with
 * XeroInvoiceFlag = 1, while GetRePush takes only those with XeroPushFlag = 0. The paging SQL
 * depends on Settings.DatabaseType.
 */
using System.Collections.Generic;
using Dapper;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Config;
using static Ralvario.Infrastructure.Common.Config.StaticConfig;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Repository
{
    public class PushProcessRepository : BaseRepository<PushProcess>, IPushProcessRepository
    {
        /// <summary>
        /// ListRecords uses this constant, but GetRePush writes the same 7 inline, so both must
        /// change together.
        /// </summary>
        const int PUSH_TIME = 7;
        public override string[] ListColumns() => new string[] { "OrderNo", "XeroCustomerFlag", "XeroAccountFlag", "XeroInvoiceFlag", "XAccountRecordId", "XCustomerRecordId", "XInvoiceRecordId", "XeroCreditNoteFlag", "Msg", "PushTime", "XiPushDate", "XeroPushFlag", "PushStatus", "PushedRecvAcctIDNos" };

        public IEnumerable<PushProcess> ListRecords(int pageNo, int pageSize)
        {
            using (var conn = GetDbConnection())
            {
                IEnumerable<PushProcess> pushProcesses;
                if (Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // SQL Server pages with ROW_NUMBER ordered by PId descending and 1-based
                    // inclusive bounds. pageNo 2 with pageSize 20 gives rows 21 to 40.
                    var st = (pageNo - 1) * pageSize + 1;
                    var ed = pageNo * pageSize;
                    pushProcesses = conn.Query<PushProcess>($"SELECT {GetColumns()} FROM (SELECT ROW_NUMBER() OVER(ORDER BY PId DESC) AS RowId, * FROM PushProcess WHERE XeroInvoiceFlag = 1 OR (XeroInvoiceFlag = 0 AND PushTime = {PUSH_TIME})) AS r WHERE RowId BETWEEN {st} AND {ed}");
                }
                else
                {
                    // Other databases use LIMIT offset, count. pageNo 2 with pageSize 20 gives
                    // offset 20 and 20 rows, the same rows as the SQL Server branch.
                    var offset = (pageNo - 1) * pageSize;
                    pushProcesses = conn.Query<PushProcess>($"SELECT {GetColumns()} FROM PushProcess WHERE XeroInvoiceFlag = 1 OR (XeroInvoiceFlag = 0 AND PushTime = {PUSH_TIME}) ORDER BY PId DESC LIMIT {offset}, {pageSize}");
                }

                return pushProcesses;
            }
        }
        public BooleanResult UpdatePushProcess(List<string> orderNos, UpFieldEnum field, int value)
        {
            using (var conn = GetDbConnection())
            {
                // The enum member's name becomes the column name, so UpFieldEnum members must
                // match PushProcess columns. The result is true when at least one row changed.
                var fieldName = field.ToString();
                var affecedRows = conn.Execute("UPDATE " + GetTableName() + " SET " + fieldName + " = " + value + " WHERE OrderNo IN @orderNos", new { orderNos });
                return BooleanResult.Value(affecedRows > 0);
            }
        }
        public IEnumerable<PushProcess> GetRePush()
        {
            using (var conn = GetDbConnection())
            {
                 return conn.Query<PushProcess>($"SELECT {GetColumns()} FROM PushProcess WHERE (XeroInvoiceFlag = 0 AND PushTime = 7) OR (XeroInvoiceFlag = 1 AND XeroPushFlag = 0)" );
            }
        }

        public BooleanResult ResetPushFlag(string orderNo, bool resetInvoice)
        {
            using (var conn = GetDbConnection())
            {
                // With resetInvoice, the invoice flag, its record id, the push date and
                // XeroPushFlag are also cleared. The credit note flag, Msg, PushTime and
                // PushStatus are reset in either case.
                var invoiceReset = resetInvoice ? ",XeroInvoiceFlag = 0,XInvoiceRecordId = 0,XiPushDate = null,XeroPushFlag = 0" : "";
                var sql = $"UPDATE {GetTableName()} SET XeroCreditNoteFlag = 0,Msg = null,PushTime = 0,PushStatus = 0{invoiceReset} WHERE OrderNo = @OrderNo";
                var affecedRows = conn.Execute(sql, new { OrderNo = orderNo });
                return BooleanResult.Value(affecedRows > 0);
            }
        }
    }
}
