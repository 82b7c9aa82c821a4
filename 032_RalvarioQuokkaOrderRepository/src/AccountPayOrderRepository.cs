/*
 * Handles guest account-payment orders by supplying select and insert column lists to its base
 * repository through overrides. Its one query, getGuestSuccessPayOrders, fills the column and
 * table slots of a SQL template, binds the guest, time window and status as named Dapper
 * parameters, and returns a materialized list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;

public class AccountPayOrderRepository : BaseRepository<AccountPayOrder>, IAccountPayOrderRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "GuestId", "AccountPayOrderNo", "OrderDate", "Amount", "PayBy", "ChangeAmount", "RoundingAmount",
            "PaidAmount", "OrderPaidAmount", "Status", "PayDate", "OpName", "MachineID", "Notes", "Surcharge", "Tips",
            "SpecialCharge"
        };
    }

    /// <summary>
    /// The insert list matches ListColumns exactly, so a column added to one must also be added to
    /// the other.
    /// </summary>
    protected override string GetInsertColumns()
    {
        var columns = new[]
        {
            "GuestId", "AccountPayOrderNo", "OrderDate", "Amount", "PayBy", "ChangeAmount", "RoundingAmount",
            "PaidAmount", "OrderPaidAmount", "Status", "PayDate", "OpName", "MachineID", "Notes", "Surcharge", "Tips",
            "SpecialCharge"
        };
        return GetInsertColumns(columns, false);
    }

    public List<AccountPayOrder> getGuestSuccessPayOrders(long guestId, DateTime startTime, DateTime endTime)
    {
        // Both OrderDate bounds are inclusive and rows come back oldest first. Only orders whose
        // Status equals AccountPayOrderStatus.Success match.
        const string sql =
            "Select {0} from {1}  Where GuestId =@GuestId and Status=@Status and OrderDate>=@StartTime and OrderDate<=@EndTime  Order by OrderDate";
        var queryString = string.Format(sql, GetColumns(), GetTableName());
        var param = new
        {
            GuestId = guestId, StartTime = startTime, EndTime = endTime, Status = AccountPayOrderStatus.Success,
        };
        using var conn = GetDbConnection();
        return conn.Query<AccountPayOrder>(queryString, param).ToList();
    }
}
