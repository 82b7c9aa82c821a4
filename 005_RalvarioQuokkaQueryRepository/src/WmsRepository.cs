/*
 * Reads order headers, order items and cancelled orders from the WMS database through Dapper. Each
 * call opens and disposes its own connection from the base repository.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Query.Service.Domain.Entity;
using Ralvario.Quokka.Query.Service.Domain.Repository;

namespace Ralvario.Quokka.Query.Repository
{
    /// <summary>
    /// WMS数据库交互
    /// </summary>
    public class WmsRepository : AbstractRepository, IWmsRepository
    {
        public IEnumerable<WmsOrderHead> ListNormalOrderHeads(DateTime startTime , DateTime endTime)
        {
            using (var dbConnection = GetDbConnection())
            {
                // Both bounds are inclusive, so a row updated exactly at endTime is returned. The
                // table name comes from the base class's split-table lookup.
                var sql = $"select * from {GetDefaultSplitTableName("orderh")} "
                + "where BuzUpdateAt>=@StartTime AND BuzUpdateAt<=@EndTime";

                // Dapper buffers results by default, so rows are read into memory before the using
                // block disposes the connection.
                return dbConnection.Query<WmsOrderHead>(sql , new
                {
                    StartTime = startTime,
                    EndTime = endTime
                });
            }
        }

        public IEnumerable<WmsOrderItem> ListSaleOrderItems(IEnumerable<string> orderNoList)
        {
            using (var dbConnection = GetDbConnection())
            {
                // Dapper expands in @OrderNoList into one parameter per element, so the list is
                // passed as an enumerable rather than a joined string.
                var sql = $"select * from {GetDefaultSplitTableName("orderi")} where OrderNo in @OrderNoList";

                return dbConnection.Query<WmsOrderItem>(sql , new
                {
                    OrderNoList = orderNoList
                });
            }
        }

        public IEnumerable<WmsCanceledOrder> ListCanceledOrders(DateTime startTime , DateTime endTime)
        {
            using (var dbConnection = GetDbConnection())
            {
                // Unlike the other queries, this table name is fixed and the inclusive window
                // filters on CreateAt instead of BuzUpdateAt.
                return dbConnection.Query<WmsCanceledOrder>("select * from cancelsaleshead where CreateAt>=@StartTime and CreateAt<=@EndTime" , new
                {
                    StartTime = startTime,
                    EndTime = endTime
                });
            }
        }
    }
}
