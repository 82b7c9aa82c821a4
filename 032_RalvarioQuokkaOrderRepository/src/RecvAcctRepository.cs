/*
 * Stores payment receipt rows for orders. It updates a payment's editable fields from a command,
 * totals cash takings over a period, and lists row PIds for a set of orders.
 */
using System;
using System.Linq;
using Dapper;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Commands;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common;

namespace Ralvario.Quokka.Order.Repository
{
    public class RecvAcctRepository : BaseRepository<RecvAcct>, IRecvAcctRepository
    {
        public override string[] ListColumns() => new string[] { "OrderNo", "IDNo", "AccountDate", "PaidAmount", "Surcharge", "Tips", "PayBy", "OpName", "MachineID", "DepositID", "Notes", "GiftCardBalance", "GiftCardExpireDate", "Transfer", "PaymentFlag", "RelatedRecvID", "PaymentActivityBuzId", "SpecialCharge" };
        public bool UpdateOrderPayment(UpdateAcctCommand command)
        {
            // Only the seven listed columns are written, with values from the command's matching
            // properties, for the row with command.IDNo in command.OrderNo.
            return UpdatePartialById(command.IDNo.ToString(), new[] { "AccountDate", "PaidAmount", "Surcharge", "Tips", "PayBy", "OpName", "MachineID" }, command, command.OrderNo);
        }

        public decimal GetCashAmount(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                // SUM over no matching rows gives NULL, which is read as a null decimal and
                // returned as 0. Both ends of the window are inclusive, and GetMerSqlCon adds its
                // own filter.
                var cash = conn.Query<decimal?>($"SELECT SUM(PaidAmount) AS PaidAmount FROM {GetTableName()} WHERE AccountDate>=@StartTime AND AccountDate<=@EndTime AND PayBy IN('CASH','CASH') {GetMerSqlCon()}", new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
                return cash.HasValue ? cash.Value : 0;
            }
        }

        public IEnumerable<long> ListPidsByOrderNos(List<string> orderNos)
        {
            using (var conn = GetDbConnection())
            {
                // Returns the PId of each receipt row belonging to the given orders.
                return conn.Query<long>($"SELECT PId FROM {GetTableName()} WHERE OrderNo in @OrderNos", new { OrderNos = orderNos });
            }
        }
    }
}
