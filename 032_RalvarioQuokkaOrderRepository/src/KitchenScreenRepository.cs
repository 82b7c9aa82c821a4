/*
 * Reads and updates kitchen-display rows for order items. Each row carries Qty, DoneQty, a
 * Finished flag and twelve per-screen flags, KitchenScreenNumber1 to 12. Queries are built by
 * formatting placeholders with the table name, the column list and the merchant conditions from
 * GetMerSqlCon. A positive screen number N appends " and ...KitchenScreenNumberN= 1", so screen 3
 * keeps only rows flagged for screen 3. Reads join menuitem for item descriptions and
 * kitchendoneactivity for done history. Writes go through UpdatePartialByIds or direct UPDATEs
 * keyed on OrderNo plus ID. Each method opens and disposes its own connection.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Repository
{
    public class KitchenScreenRepository : BaseRepository<KitchenScreen>, IKitchenScreenRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { nameof(KitchenScreen.OrderNo), nameof(KitchenScreen.ItemCode), nameof(KitchenScreen.Qty), nameof(KitchenScreen.PriceSelect),nameof(KitchenScreen.Condition), nameof(KitchenScreen.SpecialOrder), nameof(KitchenScreen.Finished),
            nameof(KitchenScreen.KitchenScreenNumber1),nameof(KitchenScreen.KitchenScreenNumber2),nameof(KitchenScreen.KitchenScreenNumber3),nameof(KitchenScreen.KitchenScreenNumber4),nameof(KitchenScreen.KitchenScreenNumber5),nameof(KitchenScreen.KitchenScreenNumber6),
            nameof(KitchenScreen.KitchenScreenNumber7),nameof(KitchenScreen.KitchenScreenNumber8),nameof(KitchenScreen.KitchenScreenNumber9),nameof(KitchenScreen.KitchenScreenNumber10),nameof(KitchenScreen.KitchenScreenNumber11),nameof(KitchenScreen.KitchenScreenNumber12),
            nameof(KitchenScreen.SentDateTime),nameof(KitchenScreen.Locked),nameof(KitchenScreen.Resend),nameof(KitchenScreen.ID),
            nameof(KitchenScreen.DoneDateTime),nameof(KitchenScreen.DoneQty),nameof(KitchenScreen.ShouldNotifyTime),nameof(KitchenScreen.DonePrintedQty),nameof(KitchenScreen.ItemColor),nameof(KitchenScreen.CourseCode),nameof(KitchenScreen.OnCall)
            };
        }

        /// <summary>
        /// Joins the order-item table, aliased orderi and named by GetDefaultSplitTableName, with
        /// menuitem. Rows whose absolute Qty is below 0.01 are skipped, so a line with Qty 0 is
        /// dropped while a line with Qty -1 stays. Results are ordered by IDNo.
        /// </summary>
        public IEnumerable<ScreenOrderItemVO> GetScreenOrderItemVOs(string orderNo, string itemIDStr)
        {
            string _sql = @"Select orderi.OrderNo, orderi.ItemCode,orderi.CourseSendFlag,orderi.CourseCode, "+ DBCompatibleHelper.ConvertKeyword(nameof(KitchenScreen.Condition)) + @", Qty, PriceSelect, SpecialOrder, KitchenScreen1, KitchenScreen2, KitchenScreen3, KitchenScreen4
                        ,VoidFlag, SentToKitchen,IDNo, orderi.SourceIdNo From menuitem, {0} AS orderi Where menuitem.ItemCode=orderi.ItemCode and OrderNo=@OrderNo and ABS(Qty) >= 0.01 {1} {2}";
            var itemIDs = new string[0];
            if (!string.IsNullOrEmpty(itemIDStr))
            {
                // For example, "3, 5,,7" becomes ["3","5","7"]. Empty pieces are removed and
                // spaces are trimmed.
                itemIDs = itemIDStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
                // The merchant conditions {1} and {2} are in the base query, so this branch adds
                // only the id filter.
                _sql += " and IDNo In @IDNos ";
            }
            _sql += " Order By IDNo";
            using (var dbConn = GetDbConnection())
            {
                // IDNos is always bound, as an empty array when unused. The SQL only references it
                // when the ID filter was appended. Dapper's Query buffers by default, so the
                // result is materialized before the connection is disposed.
                return dbConn.Query<ScreenOrderItemVO>(string.Format(_sql, GetDefaultSplitTableName("orderi"), GetMerSqlCon("menuitem"), GetMerSqlCon("orderi")), new { OrderNo = orderNo, IDNos = itemIDs });
            }
        }

        /// <summary>
        /// Returns kitchen-screen rows with menu descriptions, ordered by OrderNo and then ID. Qty
        /// is the remaining quantity, Qty minus DoneQty, and ItemQty is the original. For example,
        /// Qty 3 with DoneQty 1 gives Qty 2 and ItemQty 3. Each filter is optional and is added
        /// only when its argument is present.
        /// </summary>
        public IEnumerable<KitchenScreenItemDataVO> GetKitchenScreenItemDatas(DateTime? beginTime, int? screenNumber,string orderNo)
        {
            // Placeholder {2} follows the join condition directly, so the menuitem merchant
            // condition becomes part of the ON clause. Kitchen rows without a matching menu item
            // are still returned, with null menu columns.
            string _sql = @"select ks.ItemColor,ks.CourseCode,ks.OnCall,ks.OrderNo,ks.ItemCode,(ks.Qty-ks.DoneQty) AS Qty,ks.Qty as ItemQty,ks.PriceSelect,ks." + DBCompatibleHelper.ConvertKeyword(nameof(KitchenScreen.Condition)) + @",ks.SpecialOrder,ks.ID,
                         mi.Description1,mi.Description2,mi.Description3,mi.Description4,ks.Finished,ks.SentDateTime,
                         mi.SubDescription,mi.SubDescription1,mi.SubDescription2,mi.SubDescription3,mi.TimeConsumingItem,ks.KitchenScreenNumber1,
                        ks.KitchenScreenNumber2,ks.KitchenScreenNumber3,ks.KitchenScreenNumber4,ks.KitchenScreenNumber5,
                        ks.KitchenScreenNumber6,ks.KitchenScreenNumber7,ks.KitchenScreenNumber8,
                        ks.KitchenScreenNumber9,ks.KitchenScreenNumber10,ks.KitchenScreenNumber11,ks.KitchenScreenNumber12,ks.DoneQty,ks.DoneDateTime
                        from kitchenscreen ks left join menuitem mi on ks.ItemCode=mi.ItemCode {2}
                        where 1=1 {0} {1} 
                        order by ks.OrderNo, ks.ID;";
            string cmdWhere = "";
            if (beginTime.HasValue)
            {
                cmdWhere += " and ks.SentDateTime >= @BeginTime";
            }
            // A null, zero or negative screen number leaves all screens in.
            if (screenNumber.HasValue && screenNumber > 0)
            {
                cmdWhere += " and ks.KitchenScreenNumber" + screenNumber + "= 1";
            }
            if (!string.IsNullOrEmpty(orderNo))
            {
                cmdWhere += " and ks.OrderNo=@OrderNo";
            }

            using (var dbConn = GetDbConnection())
            {
                // The two branches differ only in whether BeginTime is bound. It is bound only
                // when the SQL references it.
                if (beginTime.HasValue)
                {
                    return dbConn.Query<KitchenScreenItemDataVO>(string.Format(_sql, cmdWhere,GetMerSqlCon("ks"),GetMerSqlCon("mi")), new { BeginTime = beginTime, OrderNo = orderNo });
                }
                else
                {
                    return dbConn.Query<KitchenScreenItemDataVO>(string.Format(_sql, cmdWhere, GetMerSqlCon("ks"), GetMerSqlCon("mi")), new { OrderNo = orderNo });
                }
            }
        }

        /// <summary>
        /// Returns each distinct order number with rows sent at or after beginTime, optionally
        /// limited to one screen. When onlyNotCompleteOrders is set, only orders that have at least
        /// one row with Finished = 0 are returned. No merchant condition is applied here.
        /// </summary>
        public IEnumerable<string> ListKitchenScreenOrderNos(DateTime beginTime, int? screenNumber, bool onlyNotCompleteOrders)
        {
            string cmdWhere = "";
            if (screenNumber.HasValue && screenNumber > 0)
            {
                cmdWhere += " and ks.KitchenScreenNumber" + screenNumber + "= 1";
            }

            string finCond = "";
            if (onlyNotCompleteOrders)
            {
                finCond = " and ks.Finished = 0 ";
            }

            string _sql = @"select distinct ks.OrderNo
from kitchenscreen ks
where ks.SentDateTime >= @BeginTime {0} {1} 
order by ks.OrderNo;";

            using (var dbConn = GetDbConnection())
            {
                return dbConn.Query<string>(string.Format(_sql, cmdWhere, finCond), new { BeginTime = beginTime });
            }        
        }

        /// <summary>
        /// Fetches the rows of one order whose ID is in idList. Dapper expands the IDs array into
        /// the IN list.
        /// </summary>
        public IEnumerable<KitchenScreen> GetKitchenScreenByIDs(string orderNo, IEnumerable<int> idList)
        {
            string _sql = @"select {0} from {1} where OrderNo=@OrderNo {2} and ID in @IDs";
            using (var dbConn = GetDbConnection())
            {
                return dbConn.Query<KitchenScreen>(string.Format(_sql, GetColumns(), GetTableName(), GetMerSqlCon()), new { OrderNo = orderNo, IDs = idList.AsList().ToArray() });
            }
        }

        /// <summary>
        /// Groups remaining quantity by order, item, price selection and special order. Only rows
        /// with Qty &gt; 0 and Condition 0 or 9 that were sent since beginTime are counted. For
        /// example, two matching rows with Qty 2/DoneQty 1 and Qty 1/DoneQty 0 sum to 2.
        /// EarliestSendTime is the oldest SentDateTime in the group.
        /// </summary>
        public IEnumerable<KDSItemSummaryVO> GetItemSummary(DateTime beginTime, int? screenId)
        {
            string _sql = @"select OrderNo,ItemCode,PriceSelect,SUM(Qty-DoneQty) AS Qty,SpecialOrder,min(SentDateTime) AS EarliestSendTime from {0} 
where SentDateTime>=@BeginTime and Qty>0 and " + DBCompatibleHelper.ConvertKeyword(nameof(KitchenScreen.Condition)) + @" in (0,9)
                        {1} {2} group by OrderNo,ItemCode,PriceSelect,SpecialOrder";
            string screenCondition = "";
            if (screenId.HasValue && screenId.Value > 0)
            {
                screenCondition = " and KitchenScreenNumber" + screenId.Value + "= 1";
            }
            using (var dbConn = GetDbConnection())
            {
                return dbConn.Query<KDSItemSummaryVO>(string.Format(_sql, GetTableName(), screenCondition,
                GetMerSqlCon()), new { BeginTime = beginTime });
            }
        }

        /// <summary>
        /// Splits IDStr on commas, dropping empty pieces, and passes the IDs with orderNo to
        /// UpdatePartialByIds. Only DonePrintedQty is named in the column list, and the values
        /// object supplies DonePrintedQty = 1. The connection opened here is not passed to the
        /// update.
        /// </summary>
        public bool UpdateOrderItemPrinted(string orderNo, string IDStr)
        {
            using (var dbConn = this.GetDbConnection())
            {
                return UpdatePartialByIds(IDStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), new List<string> { nameof(KitchenScreen.DonePrintedQty) }, new { DonePrintedQty = 1, Finished = 0 }, orderNo);
            }
        }

        /// <summary>
        /// Counts unfinished rows whose ShouldNotifyTime is at or after lastNotifyTime.
        /// QueryFirstOrDefault&lt;int&gt; returns 0 when no row comes back.
        /// </summary>
        public int CountNewAdded(string lastNotifyTime, string kdsName)
        {
            string _sql = @"select count(1) from {0} 
where ShouldNotifyTime>=@ShouldNotifyTime and Finished = 0 {1} ";
            if (!string.IsNullOrEmpty(kdsName))
            {
                // kdsName is concatenated into the SQL as a column name, so it must match an entry
                // of ListColumns, ignoring case. For example, "kitchenscreennumber2" passes and
                // any other name throws ArgumentException before a query runs.
                if (!ListColumns().Contains(kdsName, StringComparer.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("Unknown column name.", nameof(kdsName));
                }
                _sql += " and " + kdsName + " = 1 ";
            }
            using (var dbConn = GetDbConnection())
            {
                return dbConn.QueryFirstOrDefault<int>(string.Format(_sql, GetTableName(), GetMerSqlCon()), new { ShouldNotifyTime = lastNotifyTime });
            }
        }

        /// <summary>
        /// Returns every mapped column for all rows of the order, under the merchant condition.
        /// </summary>
        public IEnumerable<KitchenScreen> GetKitchenScreenByOrderNo(string orderNo)
        {
            string _sql = @"select {0} from {1} where orderNo=@OrderNo {2}";
            using (var dbConn = this.GetDbConnection())
            {
                return dbConn.Query<KitchenScreen>(string.Format(_sql, GetColumns(), GetTableName(), GetMerSqlCon()), new { OrderNo = orderNo });
            }
        }

        /// <summary>
        /// Produces one row per done-activity entry, joined to its kitchen-screen row on OrderNo
        /// and ID. DoneQty, DoneDateTime and BuzId come from the activity log, not from the screen
        /// row. Results are ordered by order, then BuzId, then ID.
        /// </summary>
        public IEnumerable<KitchenDoneItemVO> GetKitchenDoneItems(DateTime startTime,int screenNumber)
        {

            string _sql = @"select ks.OrderNo,ks.ItemCode,ks.PriceSelect,ks." + DBCompatibleHelper.ConvertKeyword(nameof(KitchenScreen.Condition)) + @",ks.SpecialOrder,ks.ID,
                         mi.Description1,mi.Description2,mi.Description3,mi.Description4,ks.Finished,ks.SentDateTime,
                         mi.SubDescription,mi.SubDescription1,mi.SubDescription2,mi.SubDescription3,mi.TimeConsumingItem,ks.KitchenScreenNumber1,
                        ks.KitchenScreenNumber2,ks.KitchenScreenNumber3,ks.KitchenScreenNumber4,ks.KitchenScreenNumber5,
                        ks.KitchenScreenNumber6,ks.KitchenScreenNumber7,ks.KitchenScreenNumber8,
                        ks.KitchenScreenNumber9,ks.KitchenScreenNumber10,ks.KitchenScreenNumber11,ks.KitchenScreenNumber12,
                        kd.DoneQty,kd.DoneDateTime,kd.BuzId
                        from kitchendoneactivity kd inner join kitchenscreen ks 
                        on kd.OrderNo=ks.OrderNo and kd.ID = ks.ID
                        left join menuitem mi on ks.ItemCode=mi.ItemCode
                        where 1=1 {0} {1} {2}
                        order by ks.OrderNo,kd.BuzId, ks.ID";
            string cmdWhere = "";
            // The send-time filter is always applied here, unlike GetKitchenScreenItemDatas where
            // it is optional.
            cmdWhere += " and ks.SentDateTime >= @BeginTime";
            if (screenNumber > 0)
            {
                cmdWhere += " and ks.KitchenScreenNumber" + screenNumber + "= 1";
            }

            using (var dbConn = GetDbConnection())
            {
                return dbConn.Query<KitchenDoneItemVO>(string.Format(_sql, cmdWhere, GetMerSqlCon("ks"), GetMerSqlCon("mi")), new { BeginTime = startTime });
            }
        }

        /// <summary>
        /// Finds orders that are fully finished and whose latest DoneDateTime is at or after
        /// doneAt. The inner query groups rows per order and counts the rows where Finished is not
        /// 1. For example, an order with two rows, both Finished = 1 and done at 10:00 and 10:05,
        /// gets DoneAt 10:05 and Unfinished 0. It is returned when doneAt is 10:05 or earlier.
        /// </summary>
        public IEnumerable<KitchenDoneOrderVO> GetKDSDoneOrders(DateTime startTime, DateTime doneAt, int screenNumber)
        {

            string _sql = @"SELECT * FROM (SELECT 
	                    OrderNo, 
	                    SUM(Qty) as Qty, 
	                    SUM(DoneQty) As DoneQty, 
	                    MAX(DoneDateTime) As DoneAt, 
	                    SUM(CASE WHEN Finished = 1 THEN 0 ELSE 1 END) as Unfinished 
                    FROM KitchenScreen Where 1=1 {0} {1} Group BY OrderNo) x Where Unfinished = 0 And DoneAt >= @DoneAt;";
            string cmdWhere = "";
            cmdWhere += " and SentDateTime >= @BeginTime";
            if (screenNumber > 0)
            {
                cmdWhere += " and KitchenScreenNumber" + screenNumber + "= 1";
            }

             using (var dbConn = GetDbConnection())
            {
                return dbConn.Query<KitchenDoneOrderVO>(string.Format(_sql, cmdWhere, GetMerSqlCon()), new { BeginTime = startTime, DoneAt = doneAt });
            }
        }

        #region LOCAL CLEAN        
        /// <summary>
        /// Deletes kitchen-screen rows whose SentDateTime is earlier than the date part of endDate.
        /// Only the date is kept, because of the yyyy-MM-dd format.
        /// </summary>
        public void CleanLog(DateTime endDate)
        {
            var dateString = endDate.ToString("yyyy-MM-dd");
            using (var dbConn = this.GetDbConnection())
            {
                dbConn.Execute("DELETE FROM KitchenScreen WHERE SentDateTime < '" + dateString + "';", null);
            }
        }
        /// <summary>
        /// Overwrites ItemColor on the one row identified by orderNo and id. No merchant condition
        /// is added.
        /// </summary>
        public void updateItemColor(string orderNo, int id,int itemColor)
        {
            string _sql = @"UPDATE KitchenScreen SET ItemColor = @itemColor WHERE OrderNo = @orderNo and ID = @id ;";

            using (var dbConn = GetDbConnection())
            {
                dbConn.Execute(_sql, new { itemColor = itemColor, orderNo = orderNo, id = id });
            }
        }

        /// <summary>
        /// Sets Finished and DoneQty to the given values. It replaces them rather than adding to
        /// them, so callers pass the new total done quantity.
        /// </summary>
        public void updateDoneStatus(string orderNo, int id, int Finished , decimal DoneQty)
        {
            string _sql = @"UPDATE KitchenScreen SET Finished = @Finished,DoneQty = @DoneQty WHERE OrderNo = @orderNo and ID = @id ;";

            using (var dbConn = GetDbConnection())
            {
                dbConn.Execute(_sql, new { Finished = Finished,DoneQty = DoneQty, orderNo = orderNo, id = id });
            }
        }



        #endregion
    }
}
