/*
 * Reads and writes order item rows of an order through the shared base repository helpers and
 * Dapper. SpeedInsert builds one parameterized insert from ListColumns and runs it per item. The
 * print, check list and kitchen status updates touch every item of the order when no ID list is
 * given, or otherwise only the comma-separated IDs within that order. Other methods set pending or
 * course flags by ID list, read items by online ID, time window or IDs, and find orders holding
 * more than one unvoided item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Dtos;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Repository
{
    public class OrderItemRepository : BaseRepository<OrderItem>, IOrderItemRepository
    {
        /// <summary>
        /// CategoryCode is last here, and SpeedInsert relies on that to know where to stop adding
        /// commas. Each column also needs a matching @ entry in the parameter dictionary.
        /// </summary>
        public override string[] ListColumns() => new string[] { "CourseCode", "CourseSendFlag", "Condition", "PaidQty", "PriceSelect", "SeatNumber", "OrderNo", "ItemCode", "Qty", "Price", "PackagePrice", "Discount", "TaxRate", "IDNo", "PrintFlag", "SentToKitchen", "VoidReason", "SpecialOrder", "CheckListPrinted", "VoidFlag", "OrderOperator", "OriginalPrice", "PresetDiscountCode", "OriginalQty", "RedeemItem", "ManuallyEnterWeight", "RedeemPoints", "OtherChargeItem", "OrderIndex", "OnlineItemId", "BatchNumber", "LastBatchNumber", "SerialNo", "ParentSerialNo", "ParentItemCode", "SourceSerialNo", "CreateAt", "CoursePrintFlag", "BuzUpdateAt", "ServiceName", "ServiceCode", "GiftFlag", "AllowGift", "Scalable", "TareWeight", "SourceIdNo", "WasteInfo", "OrderFrequency", "ItemFrequency", "PendingEndAt", "PendingFlag", "PointsRedeemItemQty", "CategoryCode" };

        public void SpeedInsert(List<OrderItem> orderItems)
        {
            var sqlStr = new StringBuilder(getBatchAddSqlPrex());
            var columns = ListColumns();
            sqlStr.Append(" (");
            foreach (var c in columns)
            {
                sqlStr.Append($"@{c}");
                // No separator follows CategoryCode because it closes the placeholder list. The
                // dictionary below lists @CategoryCode mid-way, which still works because Dapper
                // binds parameters by name, not by position.
                if (c != "CategoryCode")
                {
                    sqlStr.Append(", ");
                }
            }
            sqlStr.Append(")");
            var sql = sqlStr.ToString();
            // Each item runs its own insert with a fresh parameter set, so the items are not
            // combined into one statement.
            foreach (var item in orderItems)
            {
                DynamicParameters parameters = new DynamicParameters(
                    new Dictionary<string, dynamic>
                    {
                        {"@CourseCode", item.CourseCode},
                        {"@CourseSendFlag", item.CourseSendFlag},
                        {"@Condition", item.Condition},
                        {"@PaidQty", item.PaidQty},
                        {"@PriceSelect", item.PriceSelect},
                        {"@SeatNumber", item.SeatNumber},
                        {"@OrderNo", item.OrderNo},
                        {"@ItemCode", item.ItemCode},
                        {"@Qty", item.Qty},
                        {"@Price", item.Price},
                        {"@PackagePrice", item.PackagePrice},
                        {"@Discount", item.Discount},
                        {"@TaxRate", item.TaxRate},
                        {"@IDNo", item.IDNo},
                        {"@PrintFlag", item.PrintFlag},
                        {"@SentToKitchen", item.SentToKitchen},
                        {"@VoidReason", item.VoidReason},
                        {"@SpecialOrder", item.SpecialOrder},
                        {"@CheckListPrinted", item.CheckListPrinted},
                        {"@VoidFlag", item.VoidFlag},
                        {"@OrderOperator", item.OrderOperator},
                        {"@OriginalPrice", item.OriginalPrice},
                        {"@PresetDiscountCode", item.PresetDiscountCode},
                        {"@OriginalQty", item.OriginalQty},
                        {"@RedeemItem", item.RedeemItem},
                        {"@ManuallyEnterWeight", item.ManuallyEnterWeight},
                        {"@RedeemPoints", item.RedeemPoints},
                        {"@OtherChargeItem", item.OtherChargeItem},
                        {"@OrderIndex", item.OrderIndex},
                        {"@OnlineItemId", item.OnlineItemId},
                        {"@BatchNumber", item.BatchNumber},
                        {"@LastBatchNumber", item.LastBatchNumber},
                        {"@SerialNo", item.SerialNo},
                        {"@ParentSerialNo", item.ParentSerialNo},
                        {"@ParentItemCode", item.ParentItemCode},
                        {"@SourceSerialNo", item.SourceSerialNo},
                        {"@CreateAt", item.CreateAt},
                        {"@CoursePrintFlag", item.CoursePrintFlag},
                        {"@BuzUpdateAt", item.BuzUpdateAt},
                        {"@ServiceName", item.ServiceName},
                        {"@ServiceCode", item.ServiceCode},
                        {"@CategoryCode", item.CategoryCode},
                        {"@GiftFlag", item.GiftFlag},
                        {"@AllowGift", item.AllowGift},
                        {"@Scalable", item.Scalable},
                        {"@TareWeight", item.TareWeight},
                        {"@SourceIdNo", item.SourceIdNo},
                        {"@WasteInfo", item.WasteInfo},
                        {"@OrderFrequency", item.OrderFrequency},
                        {"@ItemFrequency", item.ItemFrequency},
                        {"@PendingEndAt", item.PendingEndAt},
                        {"@PendingFlag", item.PendingFlag},
                        {"@PointsRedeemItemQty", item.PointsRedeemItemQty}
                    });
                execSql(sql, parameters);
            }
        }

        /// <summary>
        /// Sets CheckListPrinted to 1 and returns the base helper's result. A null or empty IDStr
        /// applies the update to the whole order through UpdatePartialByParentId.
        /// </summary>
        public bool UpdateCheckListPrinted(string orderNo, string IDStr)
        {
            using (var conn = GetDbConnection())
            {
                if (string.IsNullOrEmpty(IDStr))
                {
                    return UpdatePartialByParentId(orderNo, new[] { "CheckListPrinted" }, new { CheckListPrinted = 1 });
                }

                // Empty pieces are dropped when splitting, so "5,,7" yields the IDs 5 and 7, each
                // scoped to orderNo.
                return UpdatePartialByIds(IDStr.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), new[] { "CheckListPrinted" }, new { CheckListPrinted = 1 }, orderNo);
            }
        }

        /// <summary>
        /// Same shape as UpdateCheckListPrinted, but it sets PrintFlag to 1 and resets OriginalQty
        /// to 0 together for the chosen items.
        /// </summary>
        public bool UpdateOrderItemPrinted(string orderNo, string IDStr)
        {
            using (var conn = GetDbConnection())
            {
                if (string.IsNullOrEmpty(IDStr))
                {
                    return UpdatePartialByParentId(orderNo, new[] { "PrintFlag", "OriginalQty" }, new { PrintFlag = 1, OriginalQty = 0 });
                }

                return UpdatePartialByIds(IDStr.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), new[] { "PrintFlag", "OriginalQty" }, new { PrintFlag = 1, OriginalQty = 0 }, orderNo);
            }
        }

        public void UpdateItemPaidInfo(IEnumerable<OrderItem> orderItems)
        {
            using (var conn = GetDbConnection())
            {
                foreach (var item in orderItems)
                {
                    // Only items that report IsDirty are written, and only their PaidQty, so
                    // unchanged items cause no update.
                    if (item.IsDirty())
                    {
                        UpdatePartialById(item.IDNo.ToString(), new[] { "PaidQty" }, new { PaidQty = item.PaidQty }, item.OrderNo);
                    }
                }
            }
        }

        /// <summary>
        /// Sets SentToKitchen to 1 for the whole order when IDStr is null or empty, and otherwise
        /// for the listed IDs only.
        /// </summary>
        public bool UpdateSendToKitchen(string orderNo, string IDStr)
        {
            using (var conn = GetDbConnection())
            {
                if (string.IsNullOrEmpty(IDStr))
                {
                    return UpdatePartialByParentId(orderNo, new[] { "SentToKitchen" }, new { SentToKitchen = 1 });
                }

                return UpdatePartialByIds(IDStr.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), new[] { "SentToKitchen" }, new { SentToKitchen = 1 }, orderNo);
            }
        }
        public IEnumerable<OrderItem> ListOnlieOrderItem(string orderNo, string onlineItemIds)
        {
            using (var conn = GetDbConnection())
            {
                // onlineItemIds must not be null because Split is called on it. Each piece is
                // trimmed of whitespace and then of single quotes, so " 'a1'" becomes a1. Dapper
                // expands the resulting list into the IN clause.
                var onlineItemIdList = onlineItemIds.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => s.Trim().Trim('\''))
                    .ToList();
                return conn.Query<OrderItem>(@$"select {GetColumns()} from {GetTableName()} where OrderNo=@OrderNo and OnlineItemId in @OnlineItemIds", new { OrderNo = orderNo, OnlineItemIds = onlineItemIdList });
            }
        }

        public bool UpdateCourseOrderItemPrinted(string orderNo, string IDStr)
        {
            using (var conn = GetDbConnection())
            {
                // Unlike the other print updates there is no whole-order fallback: IDStr is always
                // split, so an empty string passes an empty ID list. This method also sets
                // CoursePrintFlag along with PrintFlag and OriginalQty.
                return UpdatePartialByIds(IDStr.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), new[] { "PrintFlag", "OriginalQty", "CoursePrintFlag" }, new { PrintFlag = 1, OriginalQty = 0, CoursePrintFlag = 1 }, orderNo);
            }
        }
        public void UpdateApproveStatus(string orderNo, List<OrderItem> orderItems)
        {
            using (var conn = GetDbConnection())
            {
                foreach (var item in orderItems)
                {
                    // Qty, VoidFlag, PrintFlag and PendingFlag are copied from each item object,
                    // matched by its IDNo within orderNo.
                    UpdatePartialById(item.IDNo.ToString(), new[] { "Qty", "VoidFlag", "PrintFlag", "PendingFlag" }, item, orderNo);
                }
            }
        }

        /// <summary>
        /// 根据订单号和订单明细ID，更新PendingFlag字段的状态
        /// </summary>
        public void UpdatePendingFlag(string orderNo, List<int> idNos, ItemPendingStatus value)
        {
            using (var conn = GetDbConnection())
            {
                var flag = (int)value;
                // The enum's integer value is written into the SQL text, while the order number
                // and the ids stay bound parameters. Dapper expands IN @idNos.
                conn.Execute("UPDATE " + GetTableName() + " SET PendingFlag = " + flag + " WHERE  OrderNo=@OrderNo and  IDNo IN @idNos", new { OrderNo = orderNo, idNos });
            }
        }

        /// <summary>
        /// 根据订单号和订单明细ID，更新CourseSendFlag字段的状态
        /// </summary>
        public void UpdateCourseSendFlag(string orderNo, List<int> idNos, int value)
        {
            using (var conn = GetDbConnection())
            {
                // value is written into the SQL text as an integer, while the ids and the order
                // number stay parameters.
                conn.Execute("UPDATE " + GetTableName() + " SET CourseSendFlag = " + value + " WHERE  OrderNo=@OrderNo and  IDNo IN @idNos", new { OrderNo = orderNo, idNos });
            }
        }

        public IEnumerable<OrderItemWithPIdDTO> ListByTime(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                // Both bounds are inclusive. SELECT * is used instead of GetColumns, so columns
                // outside ListColumns also reach the DTO.
                return conn.Query<OrderItemWithPIdDTO>($"SELECT * FROM {GetTableName()} WHERE CreateAt >= @startTime AND CreateAt <= @endTime", new { startTime, endTime });
            }
        }

        public IEnumerable<OrderItem> ListByIdNos(string orderNo, List<int> idNos)
        {
            using (var conn = GetDbConnection())
            {
                // Rows are read as OrderItemWithPIdDTO and returned through the OrderItem-typed
                // sequence.
                return conn.Query<OrderItemWithPIdDTO>($"SELECT * FROM {GetTableName()} WHERE OrderNo=@OrderNo and  IDNo IN @idNos", new { OrderNo = orderNo, idNos });
            }
        }

        public IEnumerable<string> checkVoidItems(IEnumerable<string> orderNoList)
        {
            // Null or empty input returns an empty list without opening a connection, and no empty
            // list is sent to the IN clause.
            if (orderNoList == null || orderNoList.Count() == 0)
            {
                return new List<string>();
            }

            using (var conn = GetDbConnection())
            {
                // Returns each order number that has more than one row with VoidFlag = 0. For
                // example, an order with three items, two of them voided, has only one such row
                // and is left out.
                var sql = $"select OrderNo from {GetTableName()} where OrderNo in @idNos and VoidFlag = 0 group by OrderNo having COUNT(*) > 1";
                return conn.Query<string>(sql, new { idNos = orderNoList.ToList() });
            };
        }

        public IEnumerable<long> ListPidsByOrderNos(List<string> orderNos)
        {
            using (var conn = GetDbConnection())
            {
                // Returns the PId of every item row belonging to the given orders.
                return conn.Query<long>($"SELECT PId FROM {GetTableName()} WHERE OrderNo in @OrderNos", new { OrderNos = orderNos });
            }
        }
    }
}
