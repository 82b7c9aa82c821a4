/*
 * Adds up the cash deposits in a time range, on top of the shared repository base that supplies
 * the table name, merchant condition and connection. The column list maps the deposit columns.
 */
using Dapper;
using System;
using System.Linq;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class DepositRepository : BaseRepository<Deposit>, IDepositRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ID", "VIPNo", "DepositDate", "Amount","PaymentMethod","Notes","MachineID","OpName","MemberID","CustomerName","EFTPOSNote","Surcharge" };
        }

        /// <summary>
        /// Both ends of the range are inclusive. The payment method must match the IN list. The
        /// merchant condition from GetMerSqlCon is appended after the filters.
        /// </summary>
        public decimal GetCashAmount(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            { 
                var _sql = $"SELECT SUM(Amount) AS PaidAmount FROM {GetTableName()} " +
                    $"WHERE DepositDate>=@StartTime AND DepositDate<=@EndTime " +
                    $"AND PaymentMethod IN('CASH','" +
                    $"CASH') {GetMerSqlCon()}";
                // SUM over no matching rows yields NULL, so the result is read as decimal? and
                // mapped to zero below.
                var paidAmount = conn.Query<decimal?>(_sql, new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
                return paidAmount.HasValue ? paidAmount.Value : decimal.Zero;
            }
        }
    }
}
