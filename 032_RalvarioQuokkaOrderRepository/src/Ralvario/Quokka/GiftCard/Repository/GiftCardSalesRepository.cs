/*
 * Reads gift card sales in three ways: a single sale by card code, a filtered list newest first,
 * and summed cash takings over a window. Each query formats the base repository's columns, table
 * name and GetMerSqlCon fragment into SQL and binds values as named Dapper parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.GiftCard.Service.Domain.Entity;
using Ralvario.Quokka.GiftCard.Service.Domain.Repository;

namespace Ralvario.Quokka.GiftCard.Repository;

public class GiftCardSalesRepository : BaseRepository<GiftCardSales>, IGiftCardSalesRepository
{
    public override string[] ListColumns()
    {
        return
        [
            "GiftCardID",
            "CardAmount",
            "SalesDate",
            "ExpireDate",
            "PaidAmount",
            "Change",
            "PaymentMethod",
            "OpName",
            "MachineID",
            "Uploaded",
            "Surcharge",
            "EFTPOSNote"
        ];
    }

    public GiftCardSales GetGiftCardSales(string cardCode)
    {
        const string sql = "select {0} from {1}  Where GiftCardID=@GiftCardID {2}";
        var querySql = string.Format(sql, GetColumns(), GetTableName(), GetMerSqlCon());
        var param = new { GiftCardID = cardCode };
        using var conn = GetDbConnection();
        return conn.Query<GiftCardSales>(querySql, param).FirstOrDefault();
    }

    public List<GiftCardSales> GetGiftCardSales(string cardId, string start, string end, string machineId)
    {
        // Each non-empty argument adds one clause and empty ones add none, so with every argument
        // empty the list holds all sales.
        const string sql = "select {0} from {1}  Where 1=1 {2}  order by SalesDate desc ";
        var where = "";
        // These defaults of today's midnight and now are bound as parameters, but no clause reads
        // them unless start or end is given, and giving one replaces its default.
        var startTime = DateTime.Now.Date;
        var endTime = DateTime.Now;
        if (!string.IsNullOrEmpty(cardId))
        {
            where += " And GiftCardID = @GiftCardID ";
        }

        if (!string.IsNullOrEmpty(start))
        {
            // ParseExact throws FormatException unless the text matches yyyy-MM-ddTHH:mm:ss.fff
            // exactly, milliseconds included. The invariant culture makes parsing independent of
            // the machine's locale.
            startTime = DateTime.ParseExact(start, "yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            where += " And SalesDate >= @StartDate ";
        }

        if (!string.IsNullOrEmpty(end))
        {
            endTime = DateTime.ParseExact(end, "yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            where += " And SalesDate <= @EndDate ";
        }

        if (!string.IsNullOrEmpty(machineId))
        {
            where += " And MachineID = @MachineID ";
        }

        // GetMerSqlCon is appended after the optional clauses, so it sits inside the WHERE, before
        // ORDER BY.
        var querySql = string.Format(sql, GetColumns(), GetTableName(), where + GetMerSqlCon());
        var param = new { GiftCardID = cardId, StartDate = startTime, EndDate = endTime, MachineID = machineId };
        using var conn = GetDbConnection();
        return conn.Query<GiftCardSales>(querySql, param).AsList();
    }

    public decimal GetCashAmount(DateTime startTime, DateTime endTime)
    {
        var querySql =
            $"SELECT SUM(PaidAmount) AS PaidAmount FROM {GetTableName()} WHERE SalesDate>=@StartTime AND SalesDate<=@EndTime AND PaymentMethod IN('CASH','CASH') {GetMerSqlCon()}";
        var param = new { StartTime = startTime, EndTime = endTime };
        using var conn = GetDbConnection();
        // SUM over no matching rows yields NULL. That reads as a null decimal, which the coalesce
        // below turns into 0.
        var res = conn.Query<decimal?>(querySql, param).FirstOrDefault();
        return (res ?? 0);
    }
}
