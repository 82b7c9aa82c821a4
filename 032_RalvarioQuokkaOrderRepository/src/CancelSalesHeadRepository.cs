/*
 * Searches cancelled sale headers using whichever filters are set in searchField. SearchOrders
 * appends one clause per set filter to a WHERE that starts with "1=1", so every clause can begin
 * with "and". It then picks a row-cap syntax by the configured database type. Dapper binds each
 * @-name to the searchField property of the same name.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;

public class CancelSalesHeadRepository : BaseRepository<CancelSalesHead>, ICancelSalesHeadRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "OrderNo", "OrderDate", "Operator", "MachineID", "TableNo", "BillKind",
            "CreateAt", "OperateAt", "SourceOrderType", "Reason"
        };
    }

    public IEnumerable<CancelSalesHead> SearchOrders(OrderSearchField searchField)
    {
        using var conn = GetDbConnection();

        var where = "";
        if (searchField.StartTime.HasValue)
        {
            where += " and OrderDate>=@StartTime";
        }

        if (searchField.EndTime.HasValue)
        {
            where += " and OrderDate<=@EndTime";
        }

        // A non-blank key matches when it equals any one of the four columns. Whitespace-only keys
        // are skipped here, but the Operator and MachineID checks below skip only null or empty
        // values.
        if (!string.IsNullOrWhiteSpace(searchField.SearchKey))
        {
            where += " and (operator=@SearchKey OR OrderNo=@SearchKey OR TableNo=@SearchKey OR MachineID=@SearchKey)";
        }

        if (!string.IsNullOrEmpty(searchField.Operator))
        {
            where += " and  Operator=@Operator";
        }

        // This MachineID clause is added only when a machine is given, and binds searchField's
        // MachineID.
        if (!string.IsNullOrEmpty(searchField.MachineID))
        {
            where += " and  MachineID=@MachineID";
        }

        // A null BillKind adds no kind filter.
        if (searchField.BillKind != null)
        {
            where += " and  BillKind=@BillKind";
        }

        // Both branches return at most 1000 rows with the newest OrderDate first. SQL Server takes
        // TOP, and any other configured database gets LIMIT.
        if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
        {
            var sqlSelectRaw = "select TOP 1000 {0} from {1} where 1=1 {2} {3} ORDER BY OrderDate DESC";
            var querySql = string.Format(sqlSelectRaw, GetColumns(), GetTableName(), where, GetMerSqlCon());
            return conn.Query<CancelSalesHead>(querySql, searchField);
        }
        else
        {
            var sqlSelectRaw = "select {0} from {1} where 1=1 {2} {3} ORDER BY OrderDate DESC LIMIT 1000";
            var querySql = string.Format(sqlSelectRaw, GetColumns(), GetTableName(), where, GetMerSqlCon());
            return conn.Query<CancelSalesHead>(querySql, searchField);
        }
    }
}
