/*
 * Maps the kitchen done-activity log, which records the quantity and time of each done action, and
 * purges old entries from it.
 */
using System;
using Dapper;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class KitchenDoneActivityRepository : BaseRepository<KitchenDoneActivity>, IKitchenDoneActivityRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { nameof(KitchenDoneActivity.ID), nameof(KitchenDoneActivity.OrderNo), nameof(KitchenDoneActivity.ItemCode), nameof(KitchenDoneActivity.DoneQty), nameof(KitchenDoneActivity.DoneDateTime), nameof(KitchenDoneActivity.MachineID), "BuzId" };
        }

        /// <summary>
        /// Deletes every log row whose DoneDateTime is earlier than the formatted date.
        /// </summary>
        public void CleanLog(DateTime endDate)
        {
            // Only the date part of endDate is kept; the format drops the time of day.
            var dateString = endDate.ToString("yyyy-MM-dd");
            using (var dbConn = this.GetDbConnection())
            {
                dbConn.Execute("DELETE FROM KitchenDoneActivity WHERE DoneDateTime < '" + dateString + "';", null);
            }
        }
    }
}
