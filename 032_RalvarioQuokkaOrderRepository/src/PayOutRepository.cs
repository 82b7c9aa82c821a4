/*
 * Reads pay-out rows for a time window. ListPayOut selects the declared columns where PaymentDate
 * lies between both bounds inclusive, and appends the base class GetMerSqlCon fragment to the
 * filter.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository
{
    public class PayOutRepository : BaseRepository<PayOut>, IPayOutRepository
    {
        public override string[] ListColumns() => new string[] { "ID", "PaymentDate", "Amount", "OpName", "Description", "MachineID" };

        public IEnumerable<PayOut> ListPayOut(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                return conn.Query<PayOut>($"SELECT {GetColumns()} FROM {GetTableName()} WHERE PaymentDate>=@StartTime AND PaymentDate<=@EndTime {GetMerSqlCon()}", new { StartTime = startTime, EndTime = endTime });
            }
        }
    }
}
