/*
 * Reads and updates rows of the sync change table through Dapper, filtering by table name,
 * business number, operation type, status and creation time. Each method opens its own connection
 * from GetDbConnection and disposes it before returning. Query buffers its rows by default, so the
 * returned sequences are already read when the connection closes. UpdateSyncChangeDateSuccessBefor
 * writes status 1 up to a BuzId, and ListSyncChangeDataNotSuccessBefor lists the rows in that same
 * range that do not yet have status 1.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;
public class SyncChangeDataTableRepository : BaseRepository<SyncChangeDataTable>, ISyncChangeDataTableRepository
{
    public override bool IsTracking()
    {
        return false;
    }
    public override string[] ListColumns()
    {
        return new[]
            {
                "BuzId",
                "TableName",
                "TableBusNo",
                "BusType",
                "Status",
                "OptionType",
                "CreateAt",
            };
    }
    public IEnumerable<SyncChangeDataTable> ListSyncChangeDataByBusNo(string tableName, string busNo)
    {
        // Only rows with status 0 or 2 are returned, lowest BuzId first; the GetMerSqlCon text
        // follows the filters and comes before the ORDER BY.
        var strSql = $"select {GetColumns()} from {GetTableName()} where TableName =@TableName and TableBusNo=@TableBusNo and Status in (0,2) {GetMerSqlCon()} order by BuzId asc";
        using (var connection = GetDbConnection())
        {
            return connection.Query<SyncChangeDataTable>(strSql, new { TableName = tableName, TableBusNo = busNo });
        }
    }

    public IEnumerable<SyncChangeDataTable> ListAllSyncChangeDataByBusNo(string tableName, string busNo)
    {
        // Same lookup as ListSyncChangeDataByBusNo but with no status filter, so rows of every
        // status come back in BuzId order.
        var strSql = $"select {GetColumns()} from {GetTableName()} where TableName =@TableName and TableBusNo=@TableBusNo  {GetMerSqlCon()} order by BuzId asc";
        using (var connection = GetDbConnection())
        {
            return connection.Query<SyncChangeDataTable>(strSql, new { TableName = tableName, TableBusNo = busNo });
        }
    }
    public IEnumerable<SyncChangeDataTable> ListSyncInsertChangeData()
    {
        // The operation type is bound as a parameter, and with no ORDER BY the row order is left
        // to the database.
        var option = "INSERT";
        var strSql = $"select {GetColumns()} from {GetTableName()} where OptionType=@OptionType and Status in (0,2) {GetMerSqlCon()}";
        using (var connection = GetDbConnection())
        {
            return connection.Query<SyncChangeDataTable>(strSql, new { OptionType = option });
        }
    }

    public IEnumerable<SyncChangeDataTable> ListChangeDataByTime(string tableName, DateTime startTime, DateTime endTime)
    {
        // Both time bounds are inclusive, so a row created exactly at endTime is included; only
        // status 0 rows match.
        var strSql = $@"Select {GetColumns()} from {GetTableName()}  Where TableName =@TableName and  CreateAt>=@StartTime and   CreateAt <= @EndTime and status = 0";
        using (var connection = GetDbConnection())
        {
            return connection.Query<SyncChangeDataTable>(strSql, new { TableName = tableName, StartTime = startTime, EndTime = endTime });
        }
    }

    public IEnumerable<SyncChangeDataTable> ListPartionChangeData(string tableName,int busType, DateTime startTime, DateTime endTime)
    {
        // Among rows matching the filters, the inner query finds the highest BuzId for each
        // TableName, TableBusNo and BusType group, and the join returns that full row: rows with
        // BuzId 5 and 9 for one business number yield only row 9.
        string strSql = @"select B.* from (
                    select TableName AS TableName1,TableBusNo as TableBusNo1,BusType as BusType1,MAX(BuzId) as BuzId1 from syncchangedatatable where TableName like @TableName
                    and BusType=@BusType and Status in (0,2)
                    and CreateAt>=@StartTime and CreateAt<=@EndTime
                    group by TableName,TableBusNo,BusType) A , syncchangedatatable B
                    WHERE A.TableName1=B.TableName
                    AND A.TableBusNo1=B.TableBusNo
                    AND A.BuzId1=B.BuzId";
        using (var connection = GetDbConnection())
        {
            // A percent sign is appended to tableName, which makes the LIKE a prefix match, so
            // "Order" also matches "OrderH".
            return connection.Query<SyncChangeDataTable>(string.Format(strSql, GetColumns()), new { TableName = tableName + "%", BusType = busType, StartTime = startTime, EndTime = endTime });
        }
    }

    public void UpdateSyncChangeDateSuccessBefor(string tableName, string busNo, long buzId)
    {
        // Sets status 1 on every row of the business number whose BuzId is up to and including
        // buzId: given rows 3, 7, 10 and 12, buzId 10 updates the first three.
        var strSql = $@"UPDATE {GetTableName()} SET Status=@Status Where TableName =@TableName and TableBusNo=@TableBusNo and BuzId <= @BuzId {GetMerSqlCon()}";
        using (var connection = GetDbConnection())
        {
            connection.Execute(strSql, new { Status = 1, TableName = tableName, TableBusNo = busNo, BuzId = buzId });
        }
    }

    public IEnumerable<SyncChangeDataTable> ListSyncChangeDataNotSuccessBefor(string tableName, string busNo, long buzId)
    {
        // Returns the rows that the matching update would still change, so after
        // UpdateSyncChangeDateSuccessBefor with the same arguments it returns none.
        var strSql = $@"SELECT {GetColumns()} FROM {GetTableName()} Where TableName =@TableName and TableBusNo=@TableBusNo and BuzId <= @BuzId and Status != 1 {GetMerSqlCon()}";
        using (var connection = GetDbConnection())
        {
            return connection.Query<SyncChangeDataTable>(strSql, new { TableName = tableName, TableBusNo = busNo, BuzId = buzId });
        }
    }
}
