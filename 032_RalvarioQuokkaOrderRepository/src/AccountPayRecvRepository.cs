/*
 * Handles payment-received records by supplying select and insert column lists to its base
 * repository. It adds one lookup that lists every receipt tied to a given activity identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;

public class AccountPayRecvRepository : BaseRepository<AccountPayRecv>, IAccountPayRecvRepository
{
    public override string[] ListColumns()
    {
        return new[]
        {
            "PId", "OrderNo", "AccountDate", "PaidAmount", "Surcharge", "Tips", "PayBy", "OpName",
            "MachineID", "PaymentFlag", "Notes", "GuestId", "RelatedRecvID", "PaymentActivityBuzId", "SpecialCharge"
        };
    }

    /// <summary>
    /// This is ListColumns without PId, so inserts never supply a PId value.
    /// </summary>
    protected override string GetInsertColumns()
    {
        var columns = new[]
        {
            "OrderNo", "AccountDate", "PaidAmount", "Surcharge", "Tips", "PayBy", "OpName",
            "MachineID", "PaymentFlag", "Notes", "GuestId", "RelatedRecvID", "PaymentActivityBuzId", "SpecialCharge"
        };
        return GetInsertColumns(columns, false);
    }

    public List<AccountPayRecv> GetPayRecvListByOrderNo(string orderNo)
    {
        // The orderNo argument is matched against PaymentActivityBuzId, not the OrderNo column. It
        // returns every matching row, unordered, or an empty list when none match.
        const string sql = "select {0} from {1} where PaymentActivityBuzId = @OrderNo";
        var querySql = string.Format(sql, GetColumns(), GetTableName());
        var param = new { OrderNo = orderNo };
        using var conn = GetDbConnection();
        return conn.Query<AccountPayRecv>(querySql, param).ToList();
    }
}
