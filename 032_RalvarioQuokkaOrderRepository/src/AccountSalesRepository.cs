/*
 * Handles account sales rows, both listing them and updating them. Reads select by Credit, guest
 * or CreatedAt window; each formats the base repository's column list and table name into a SQL
 * template and returns a Dapper-materialized list ordered by CreatedAt. Writes change either one
 * row by PId or the guest name on every row for a guest. Each write opens a UnitOfWork, runs a
 * single UPDATE on its own connection, then calls Complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;

public class AccountSalesRepository : BaseRepository<AccountSales>, IAccountSalesRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "PId", "OrderNo", "SalesAmount", "Credit", "OpName", "CreatedAt", "MachineID", "PaidAmount",
            "GuestId", "GuestName", "UpdatedAt", "UpdatedBy", "Notes"
        };
    }

    /// <summary>
    /// The insert list is ListColumns without PId, while UpdateAccountSales still binds PId from
    /// the entity to pick its row.
    /// </summary>
    protected override string GetInsertColumns()
    {
        var columns = new[]
        {
            "OrderNo", "SalesAmount", "Credit", "OpName", "CreatedAt", "MachineID", "PaidAmount",
            "GuestId", "GuestName", "UpdatedAt", "UpdatedBy", "Notes"
        };
        return GetInsertColumns(columns, false);
    }

    public List<AccountSales> QueryNotPayList()
    {
        // Spans every guest and returns rows whose Credit is 0, oldest first.
        const string sql = "Select {0} from {1}  Where Credit=0  Order by CreatedAt";
        var queryString = string.Format(sql, GetColumns(), GetTableName());
        using var conn = GetDbConnection();
        return conn.Query<AccountSales>(queryString).ToList();
    }

    public List<AccountSales> QueryGuestNotPayList(long guestId)
    {
        const string sql = "Select {0} from {1}  Where Credit=0 and GuestId =@GuestId Order by CreatedAt ";
        var queryString = string.Format(sql, GetColumns(), GetTableName());
        var param = new { GuestId = guestId };
        using var conn = GetDbConnection();
        return conn.Query<AccountSales>(queryString, param).ToList();
    }

    public void UpdateAccountSales(AccountSales item)
    {
        // The SET clause comes from the base repository and values bind from item's properties by
        // name. Because the row is chosen by @PId, item must carry the PId of the row to change.
        var sql = $"UPDATE {GetTableName()} SET {GetUpdateColumnParams(false)} WHERE {GetTableId()}= @PId ";
        using var uow = new UnitOfWork();
        using (var conn = GetDbConnection())
        {
            conn.Execute(sql, item);
        }
        // Complete runs only after Execute returns. If the update throws, the using blocks dispose
        // the connection and the unit of work without Complete being called.
        uow.Complete();
    }

    public List<AccountSales> QueryGuestAccountSalseList(long guestId, DateTime startTime, DateTime endTime)
    {
        const string sql =
            "Select {0} from {1}  Where GuestId =@GuestId and CreatedAt>=@StartTime and CreatedAt<=@EndTime  Order by CreatedAt";
        var queryString = string.Format(sql, GetColumns(), GetTableName());
        var param = new { GuestId = guestId, StartTime = startTime, EndTime = endTime };
        using var conn = GetDbConnection();
        return conn.Query<AccountSales>(queryString, param).ToList();
    }

    public void UpdateAccountSalesGuestName(long guestId, string guestName)
    {
        // This changes GuestName on every row for the guest, not on a single row.
        var sql = "UPDATE " + GetTableName() + " SET GuestName=@GuestName WHERE  GuestId =@GuestId ";
        using var uow = new UnitOfWork();
        using (var conn = GetDbConnection())
        {
            conn.Execute(sql, new { GuestId = guestId, GuestName = guestName });
        }
        uow.Complete();
    }

    public List<AccountSales> QueryAccountSalesList(DateTime startTime, DateTime endTime)
    {
        // Both CreatedAt bounds are inclusive, and every guest is included.
        const string sql = "Select {0} from {1}  Where  CreatedAt>=@StartTime and CreatedAt<=@EndTime  Order by CreatedAt";
        var queryString = string.Format(sql, GetColumns(), GetTableName());

        var param = new { StartTime = startTime, EndTime = endTime };
        using var conn = GetDbConnection();
        return conn.Query<AccountSales>(queryString, param).ToList();
    }
}
