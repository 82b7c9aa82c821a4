/*
 * Lists cash float movements in a time window. It appends the base repository's GetMerSqlCon
 * fragment and binds both bounds as Dapper parameters.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;

public class CashFloatRepository : BaseRepository<CashFloat>, ICashFloatRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "ID", "OpDate", "CashIn", "CashOut", "OpName", "Description", "MachineID", "OpType"
        };
    }

    public IEnumerable<CashFloat> ListCashFlow(DateTime startTime, DateTime endTime)
    {
        using var conn = GetDbConnection();
        // Both OpDate bounds are inclusive. No order is set, so rows arrive in database order.
        var sqlSelectRaw =
            $"SELECT {GetColumns()} FROM {GetTableName()} WHERE OpDate>=@StartTime AND OpDate<=@EndTime {GetMerSqlCon()}";
        return conn.Query<CashFloat>(sqlSelectRaw, new { StartTime = startTime, EndTime = endTime });
    }
}
