/*
 * Stores payment methods through the generic repository and adds Dapper queries for ordering, name
 * lookup and sync state held in XeroAccountCode and XeroAccountId. getNoSyncData lists rows with a
 * code but no account id, and CleanXeroIdByCodes puts rows that still have a code back into that
 * list. replaceAll swaps the table contents for a new list inside a UnitOfWork.
 */
using Dapper;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository
{
    public class PaymentMethodRepository : BaseRepository<PaymentMethod>, IPaymentMethodRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "Code", "Payment", "ShowOnList", "SurchargeRate", "EFTPOSPayment", "CounterPayment", "LinkToDevice", "SupportSelfPad", "SupportCasher", "SupportOrderingTerminal", "OrderIndex", "SpecialChargeRate", "XeroAccountCode", "XeroAccountId" };
        }

        public void UpdateOrderIndex(string code, int orderIndex)
        {
            this.UpdatePartialById(code, new string[] { "OrderIndex" }, new { OrderIndex = orderIndex }, null);
        }
        public IEnumerable<PaymentMethod> getNoSyncData()
        {
            using (var cnn = this.GetDbConnection())
            {
                var sql = $"select {this.GetColumns()} from {this.GetTableName()} where XeroAccountCode is not null and XeroAccountId is NULL";
                // The buffered Query reads every row before the using block disposes the
                // connection, so the returned sequence stays usable.
                return cnn.Query<PaymentMethod>(sql, null, null, true, null, CommandType.Text);
            }
        }
        public PaymentMethod GetByName(string payBy)
        {
            using (var cnn = this.GetDbConnection())
            {
                var sql = $"select {this.GetColumns()} from {this.GetTableName()} where Payment = @Payment";
                // FirstOrDefault gives null when no method has this Payment text.
                return cnn.Query<PaymentMethod>(sql, new { Payment = payBy }, null, true, null, CommandType.Text).FirstOrDefault();
            }
        }
        public void CleanXeroIdByCodes(IEnumerable<string> codes)
        {
            using (var cnn = this.GetDbConnection())
            {
                var sql = $"update {GetTableName()} set XeroAccountId = null where Code in @codes";
                // Dapper expands @codes into one parameter per element of the collection.
                cnn.Execute(sql, new { codes }, null, null, CommandType.Text);
            }
        }

        public void replaceAll(List<PaymentMethod> paymentMethods)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // The table is cleared first, so after Complete it holds only the given list; an
                // empty list leaves it empty, and a null list throws at ForEach after the clear
                // has run, skipping Complete.
                this.clearItems();
                paymentMethods.ForEach(x => x.AutoSetupID());
                using (var conn = this.GetDbConnection())
                {
                    var insertSql = $"INSERT INTO {this.GetTableName()}({this.GetInsertColumns()}) VALUES({this.GetInsertColumnParams()})";
                    // Passing the list makes Dapper run the insert once per item.
                    conn.Execute(insertSql, paymentMethods, null, null, CommandType.Text);
                }
                unitOfWork.Complete();
            }
        }
    }
}
