/*
 * Reads and prunes sync change records keyed by business name and number. The queries pick rows
 * for one business key, rows in a time window, the newest row per entity in a window, or rows not
 * in status 1 up to a given BuzId. ClearData deletes rows older than a cut-off. IsTracking is
 * overridden to return false for this entity.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class SyncBusDataTableRepository : BaseRepository<SyncBusDataTable>, ISyncBusDataTableRepository
    {
        public override bool IsTracking() => false;

        public override string[] ListColumns() => new string[] { "BuzId", "BusName", "BusNo", "BusType", "OptionType", "Status", "CreateAt" };
        public IEnumerable<SyncBusDataTable> ListSyncChangeDataByBusNo(string busName, string busNo)
        {
            using (var conn = GetDbConnection())
            {
                // Returns rows for one business key with Status 0 or 2, in ascending BuzId order.
                return conn.Query<SyncBusDataTable>($"select {GetColumns()} from {GetTableName()} where BusName =@BusName and BusNo=@BusNo and Status in (0,2) {GetMerSqlCon()} order by BuzId asc",
                    new { BusName = busName, BusNo = busNo });
            }
        }
        public IEnumerable<SyncBusDataTable> ListChangeDataByTime(string busName, DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                // Only Status 0 is taken here, unlike ListSyncChangeDataByBusNo, which also takes
                // 2. Both time bounds are inclusive.
                var sql = $"Select {GetColumns()} from {GetTableName()}  Where BusName =@BusName and  CreateAt>=@StartTime and   CreateAt <= @EndTime and status = 0";
                return conn.Query<SyncBusDataTable>(sql, new { BusName = busName, StartTime = startTime, EndTime = endTime });
            }
        }
        public IEnumerable<SyncBusDataTable> ListPartionBusData(string busName, int busType, DateTime startTime, DateTime endTime)
        {
            // The inner query groups matching rows by BusName, BusNo and BusType and keeps the
            // highest BuzId. The join then returns the full row for that BuzId, which is the
            // newest change per entity. BusName is matched as a prefix, so "Order" becomes LIKE
            // 'Order%'.
            var sql = @"SELECT B.* FROM (
					SELECT BusName AS BusName1, BusNo AS BusNo1, BusType AS BusType1, MAX ( BuzId ) AS BuzId1 FROM syncbusdatatable WHERE BusName LIKE @BusName 
		            AND BusType = @BusType AND Status IN ( 0, 2 ) 
		            AND CreateAt >= @StartTime
		            AND CreateAt <= @EndTime 
	                GROUP BY BusName, BusNo, BusType ) A, syncbusdatatable B 
                    WHERE A.BusName1= B.BusName 
	                AND A.BusNo1= B.BusNo 
	                AND A.BuzId1= B.BuzId";
            using (var conn = GetDbConnection())
            {
                return conn.Query<SyncBusDataTable>(string.Format(sql, GetColumns()), new { BusName = busName + "%", BusType = busType, StartTime = startTime, EndTime = endTime });
            }
        }
        public IEnumerable<SyncBusDataTable> ListSyncChangeDataNotSuccessBefor(string busName, string busNo, long buzId)
        {
            // Selects every row for the key at or before buzId whose Status is not 1. Placeholders
            // 0, 1 and 2 take the columns, the table name and the GetMerSqlCon fragment.
            var sql = @"SELECT {0} FROM {1} WHERE BusName = @BusName and BusNo = @BusNo and BuzId <= @BuzId and Status != 1 {2}";
            using (var conn = GetDbConnection())
            {

                return conn.Query<SyncBusDataTable>(string.Format(sql, GetColumns(), GetTableName(), GetMerSqlCon()), new { BusName = busName, BusNo = busNo, BuzId = buzId });
            }
        }
        public void ClearData(DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                string sql = "DELETE FROM " + GetTableName() + " WHERE CreateAt<@EndTime";
                // Deletes only rows strictly older than endTime. The 120 is Dapper's
                // commandTimeout, which allows the delete 120 seconds.
                conn.Execute(sql, new { EndTime = endTime }, null, 120, null);
            }
        }
    }
}
