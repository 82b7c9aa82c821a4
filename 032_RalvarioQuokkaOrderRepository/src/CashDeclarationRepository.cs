/*
 * Reads cash declarations. GetLastCashDeclaration picks one machine's newest declaration ending by
 * a deadline, choosing TOP or LIMIT syntax by the configured database type. QueryCashDeclaration
 * AND-joins filters from the optional fields of its query object and binds that object directly as
 * Dapper parameters.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Repository;

public class CashDeclarationRepository : BaseRepository<CashDeclaration>, ICashDeclarationRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "ID", "StaffName", "MachineID", "StartDateTime", "EndDateTime", "IsOpening", "Opening", "HundredDollar",
            "FiftyDollar", "TwentyDollar", "TenDollar", "FiveDollar", "TwoDollar", "OneDollar", "FiftyCent",
            "TwentyCent", "TenCent", "FiveCent", "TransactionDate", "LastEditor", "LastEditDate", "Reason",
            "ManualInputTotal", "OneThousandDollar", "FiveHundredDollar"
        };
    }

    /// <summary>
    /// QueryFirstOrDefault returns null when nothing matches. Example: with declarations ending at
    /// 10:00 and 16:00 and deadLine 15:00, the 10:00 one is returned. On equal EndDateTime values,
    /// the database decides which row comes first.
    /// </summary>
    public CashDeclaration GetLastCashDeclaration(string machineId, DateTime deadLine)
    {
        using var conn = GetDbConnection();
        if (StaticConfig.Settings.DatabaseType==DatabaseTypeEnum.SqlServer)
        {
            var sqlSelectRaw =
                $"SELECT TOP 1 {GetColumns()} FROM {GetTableName()} WHERE MachineID=@MachineID AND EndDateTime<=@DeadLine {GetMerSqlCon()} ORDER BY EndDateTime DESC";
            return conn.QueryFirstOrDefault<CashDeclaration>(sqlSelectRaw, new { MachineID = machineId, DeadLine = deadLine });
        }
        else
        {
            var sqlSelectRaw =
                $"SELECT {GetColumns()} FROM {GetTableName()} WHERE MachineID=@MachineID AND EndDateTime<=@DeadLine {GetMerSqlCon()} ORDER BY EndDateTime DESC LIMIT 1";
            return conn.QueryFirstOrDefault<CashDeclaration>(sqlSelectRaw, new { MachineID = machineId, DeadLine = deadLine });
        }
    }

    public IEnumerable<CashDeclaration> QueryCashDeclaration(CashDeclarationQc cashDeclarationQc)
    {
        // Starting from "1=1" lets each optional filter be appended with AND. With no filters set,
        // every row passing the GetMerSqlCon fragment is returned.
        var where = " 1=1 ";

        // Both time bounds apply to EndDateTime and are inclusive.
        if (cashDeclarationQc.StartTime != null)
        {
            where += " AND EndDateTime>=@StartTime";
        }

        if (cashDeclarationQc.EndTime != null)
        {
            where += " AND EndDateTime<=@EndTime";
        }

        // Blank or whitespace-only names and machine ids add no filter.
        if (!string.IsNullOrWhiteSpace(cashDeclarationQc.StaffName))
        {
            where += " AND StaffName = @StaffName";
        }

        if (!string.IsNullOrWhiteSpace(cashDeclarationQc.MachineId))
        {
            where += " AND MachineId = @MachineId";
        }

        using var conn = GetDbConnection();
        var sqlSelectRaw = $"SELECT {GetColumns()} FROM {GetTableName()} WHERE {where} {GetMerSqlCon()}";
        // There is no ORDER BY, so rows arrive in whatever order the database returns them.
        return conn.Query<CashDeclaration>(sqlSelectRaw, cashDeclarationQc);
    }
}
