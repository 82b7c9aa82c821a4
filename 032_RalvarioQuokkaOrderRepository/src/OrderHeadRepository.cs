/*
 * Reads and writes order head rows with Dapper, writing SQL strings by hand around table names,
 * column lists and a merchant condition that come from the BaseRepository parent. Each method
 * opens its own connection from GetDbConnection, runs one statement and disposes the connection;
 * no state is kept between calls. Where SQL Server and SQLite syntax differ,
 * StaticConfig.Settings.DatabaseType picks the form: TOP versus LIMIT for the 1000-row cap, and
 * Latin1_General_BIN versus BINARY for exact table-number matches. Single-field changes go through
 * UpdatePartialById with an explicit column list; arithmetic updates and resets use their own
 * UPDATE text. ListColumns is the single column order that SpeedInsert follows when it builds its
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Repository
{
    /// <summary>
    /// Repository for OrderHead rows; most queries here use the table from GetTableName and append
    /// GetMerSqlCon, while a few name OrderH, PushProcess or split tables directly.
    /// </summary>
    public class OrderHeadRepository : BaseRepository<OrderHead>, IOrderHeadRepository
    {
        /// <summary>
        /// Column names in the order that SpeedInsert uses for its placeholders; SpeedInsert also
        /// relies on SpecialCharge being the last entry here.
        /// </summary>
        public override string[] ListColumns()
        {
            return new[]
            {
            "BookingNo",
            "Credit",
            "CheckoutCompleteTime",
            "OrderPrinted",
            "Tips",
            "OrderDate",
            "OrderNo",
            "Persons",
            "TableNo",
            "ServicePerson",
            "Amount",
            "GST",
            "PaidAmount",
            "InvoiceNo",
            "VIPNo",
            "OpName",
            "ServiceCharge",
            "ServiceChargeRate",
            "Surcharge",
            "PackageCharge",
            "MachineID",
            "BillKind",
            "SourceKind",
            "DollarDiscount",
            "DueTime",
            "DiscountKind",
            "Delivery",
            "OtherCharge",
            "OtherChargeRate",
            "PriceIncludesGST",
            "CurrentGSTRate",
            "SplitBill",
            "CustomerName",
            "RedeemPoints",
            "DiscountOperator",
            "MemberID",
            "CurrentPoints",
            "CustomerAddress",
            "CustomerTelephone",
            "PointsUploaded",
            "AwardEffective",
            "PresetDiscountCode",
            "VoucherID",
            "VoucherAmount",
            "VoucherDiscount",
            "TotalRedeemPoints",
            "SelfOrderMenuGroup",
            "Notes",
            "DeliveryFee",
            "PayAfterDinner",
            "BuzUpdateAt",
            "EndDueTime",
            "HoldTime",
            "SourceOrderType",
            "TeamNo",
            "TeamTables",
            "PayMode",
            "ChannelOrderDisplayId",
            "Channel",
            "Kids",
            "ManualServiceChargeRate",
            "NotifyStatus",
            "NotifyAt",
            "ExperienceFlag",
            "PendingOrder",
            "CrmSeq",
            "GuestId",
            "DropFraction",
            "SourceType",
            "CurrentPointsAmount",
            "PointMultiplierAmount",
            "RefundPointMultiplierAmount",
            "DepositBalance",
            "PointsBalance",
            "SpecialCharge"
            };
        }
        /// <summary>
        /// Inserts one order head by adding a placeholder list to the base insert prefix, then
        /// binding each placeholder by name from a dictionary built from the entity.
        /// </summary>
        public void SpeedInsert(OrderHead orderHead)
        {
            StringBuilder sql = new StringBuilder(getBatchAddSqlPrex());
            // The loop below writes one "@Name" per column, giving " (@BookingNo, @Credit, ...,
            // @SpecialCharge)".
            sql.Append(" (");
            foreach (string col in ListColumns())
            {
                sql.Append($"@{col}");
                // The comma is left out only after SpecialCharge, so that column must stay the
                // last entry in ListColumns; if another column came after it, two placeholders
                // would run together with no comma between them.
                if (col != "SpecialCharge")
                {
                    sql.Append(", ");
                }
            }
            sql.Append(")");
            string sqlString = sql.ToString();

            // Each column in ListColumns needs an entry here with the same "@" name. Dapper binds
            // by name, so the order of this dictionary does not matter, but a column without an
            // entry would leave its placeholder with no value.
            var sqlParams = new DynamicParameters(new Dictionary<string, object> {
                                        { "@BookingNo", orderHead.BookingNo },
                                        { "@Credit", orderHead.Credit },
                                        { "@CheckoutCompleteTime", orderHead.CheckoutCompleteTime },
                                        { "@OrderPrinted", orderHead.OrderPrinted },
                                        { "@Tips", orderHead.Tips },
                                        { "@OrderDate", orderHead.OrderDate },
                                        { "@OrderNo", orderHead.OrderNo },
                                        { "@Persons", orderHead.Persons },
                                        { "@TableNo", orderHead.TableNo },
                                        { "@ServicePerson", orderHead.ServicePerson },
                                        { "@Amount", orderHead.Amount },
                                        { "@GST", orderHead.GST },
                                        { "@PaidAmount", orderHead.PaidAmount },
                                        { "@InvoiceNo", orderHead.InvoiceNo },
                                        { "@VIPNo", orderHead.VIPNo },
                                        { "@OpName", orderHead.OpName },
                                        { "@ServiceCharge", orderHead.ServiceCharge },
                                        { "@ServiceChargeRate", orderHead.ServiceChargeRate },
                                        { "@Surcharge", orderHead.Surcharge },
                                        { "@PackageCharge", orderHead.PackageCharge },
                                        { "@MachineID", orderHead.MachineID },
                                        { "@BillKind", orderHead.BillKind },
                                        { "@SourceKind", orderHead.SourceKind },
                                        { "@DollarDiscount", orderHead.DollarDiscount },
                                        { "@DueTime", orderHead.DueTime },
                                        { "@DiscountKind", orderHead.DiscountKind },
                                        { "@Delivery", orderHead.Delivery },
                                        { "@OtherCharge", orderHead.OtherCharge },
                                        { "@OtherChargeRate", orderHead.OtherChargeRate },
                                        { "@PriceIncludesGST", orderHead.PriceIncludesGST },
                                        { "@CurrentGSTRate", orderHead.CurrentGSTRate },
                                        { "@SplitBill", orderHead.SplitBill },
                                        { "@CustomerName", orderHead.CustomerName },
                                        { "@RedeemPoints", orderHead.RedeemPoints },
                                        { "@DiscountOperator", orderHead.DiscountOperator },
                                        { "@MemberID", orderHead.MemberID },
                                        { "@CurrentPoints", orderHead.CurrentPoints },
                                        { "@CustomerAddress", orderHead.CustomerAddress },
                                        { "@CustomerTelephone", orderHead.CustomerTelephone },
                                        { "@PointsUploaded", orderHead.PointsUploaded },
                                        { "@AwardEffective", orderHead.AwardEffective },
                                        { "@PresetDiscountCode", orderHead.PresetDiscountCode },
                                        { "@VoucherID", orderHead.VoucherID },
                                        { "@VoucherAmount", orderHead.VoucherAmount },
                                        { "@VoucherDiscount", orderHead.VoucherDiscount },
                                        { "@TotalRedeemPoints", orderHead.TotalRedeemPoints },
                                        { "@SelfOrderMenuGroup", orderHead.SelfOrderMenuGroup },
                                        { "@Notes", orderHead.Notes },
                                        { "@DeliveryFee", orderHead.DeliveryFee },
                                        { "@PayAfterDinner", orderHead.PayAfterDinner},
                                        { "@BuzUpdateAt", orderHead.BuzUpdateAt },
                                        { "@EndDueTime", orderHead.EndDueTime },
                                        { "@HoldTime", orderHead.HoldTime },
                                        { "@SourceOrderType", orderHead.SourceOrderType },
                                        { "@TeamNo", orderHead.TeamNo },
                                        { "@TeamTables", orderHead.TeamTables },
                                        { "@PayMode", orderHead.PayMode },
                                        { "@ChannelOrderDisplayId", orderHead.ChannelOrderDisplayId },
                                        { "@Channel", orderHead.Channel },
                                        { "@SpecialCharge", orderHead.SpecialCharge },
                                        { "@Kids", orderHead.Kids },
                                        { "@CrmSeq", orderHead.CrmSeq },
                                        { "@GuestId", orderHead.GuestId },
                                        { "@ExperienceFlag", orderHead.ExperienceFlag},
                                        { "@PendingOrder", orderHead.PendingOrder},
                                        { "@ManualServiceChargeRate", orderHead.ManualServiceChargeRate},
                                        { "@NotifyStatus", orderHead.NotifyStatus},
                                        { "@NotifyAt", orderHead.NotifyAt},
                                        { "@DropFraction", orderHead.DropFraction},
                                        { "@SourceType", orderHead.SourceType },
                                        { "@CurrentPointsAmount", orderHead.CurrentPointsAmount},
                                        { "@PointMultiplierAmount",orderHead.PointMultiplierAmount},
                                        { "@RefundPointMultiplierAmount", orderHead.RefundPointMultiplierAmount },
                                        { "@DepositBalance", orderHead.DepositBalance },
                                        { "@PointsBalance", orderHead.PointsBalance }
                                    });
            execSql(sqlString, sqlParams);
        }

        /// <summary>
        /// Returns unpaid orders for one table from orderStartTime onward, matching the table
        /// number exactly.
        /// </summary>
        public IEnumerable<OrderHead> ListUnpaidOrderHeadByDate(string tableNo, DateTime orderStartTime)
        {
            // The binary collation makes TableNo match exactly and case-sensitively, so "a1" does
            // not match "A1". Only unpaid orders (Credit=0) from the start time onward are
            // returned.
            string sql = $"select {GetColumns()} from {GetTableName()} where Credit=0 AND OrderDate>= @OrderStartTime AND TableNo COLLATE Latin1_General_BIN =@TableNo {GetMerSqlCon()}";
            // SQLite has no Latin1_General_BIN collation, so it uses BINARY for the same exact,
            // case-sensitive comparison.
            if(StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
            {
                sql = $"select {GetColumns()} from {GetTableName()} where Credit=0 AND OrderDate>= @OrderStartTime AND TableNo COLLATE BINARY = @TableNo {GetMerSqlCon()}";
            }
            using (var conn = GetDbConnection())
            {
                // Dapper's Query buffers rows by default, so the results are already read when the
                // using block disposes the connection.
                return conn.Query<OrderHead>(sql, new {OrderStartTime = orderStartTime, TableNo = tableNo});
            }
        }

        /// <summary>
        /// Searches orders by building a list of " and ..." filters, one for each search field that
        /// is set. The filters join onto "where 1=1", so every fragment can start with "and" no
        /// matter which fields are set. The result is capped at 1000 rows, newest OrderDate first.
        /// </summary>
        public IEnumerable<OrderHead> SearchOrders(OrderSearchField searchField)
        {
            using (var conn = GetDbConnection())
            {
                string sql = "";
                // The search object itself is the parameter template, so placeholders such as
                // @StartTime, @SearchKey, @PayBy and @Operator take values from its matching
                // properties; the two SearchKey variants are added next to it.
                var sqlParams = new DynamicParameters(searchField);
                // Credit=0 is unpaid and Credit=1 is paid; any other PaymentStatus value adds no
                // Credit filter, so both kinds are returned.
                if (searchField.PaymentStatus == (int)OrderPaymentStatusEnum.Unpaid)
                {
                    sql += " and Credit=0";
                }
                else if (searchField.PaymentStatus == (int)OrderPaymentStatusEnum.Paid)
                {
                    sql += " and Credit=1";
                }
            
                if (searchField.StartTime != null)
                {
                    sql += " and OrderDate>=@StartTime";
                }
                if (searchField.EndTime != null)
                {
                    sql += " and OrderDate<=@EndTime";
                }
                // A single key is tried against several columns. With key "12", a row matches when
                // CustomerName contains "12", when OpName, OrderNo, MachineID or MemberID equals
                // "12", or when TableNo is exactly "12" or "#12".
                if (!String.IsNullOrWhiteSpace(searchField.SearchKey))

                {
                    sqlParams.Add("SearchKeyLike", $"%{searchField.SearchKey}%");
                    sqlParams.Add("SearchTableNo", $"#{searchField.SearchKey}");
                    if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
                    {
                        sql +=  " and (CustomerName LIKE @SearchKeyLike OR OpName=@SearchKey OR OrderNo=@SearchKey OR TableNo  COLLATE BINARY  =@SearchKey  OR TableNo=@SearchTableNo OR MachineID=@SearchKey OR MemberID=@SearchKey)";
                    }
                    else
                    {
                        sql += " and (CustomerName LIKE @SearchKeyLike OR OpName=@SearchKey OR OrderNo=@SearchKey OR TableNo  COLLATE Latin1_General_BIN  =@SearchKey  OR TableNo=@SearchTableNo OR MachineID=@SearchKey OR MemberID=@SearchKey)";
                    }
                }

                // Keeps orders that have at least one recvacct row with the given Payby; the
                // subquery links to the outer row through the alias "a".
                if (!string.IsNullOrEmpty(searchField.PayBy))
                {
                    sql += $" and exists (select * from {GetDefaultSplitTableName("recvacct")} where OrderNo = a.OrderNo and Payby=@PayBy) ";
                }

                if (!String.IsNullOrEmpty(searchField.Operator))
                {
                    sql += " and  OpName=@Operator";
                }

                if (!String.IsNullOrEmpty(searchField.MachineID))
                {
                    sql += " and  MachineID=@MachineID";
                }

                if (searchField.BillKind != null)
                {
                    sql += " and  BillKind=@BillKind";
                    // Phone orders are also narrowed by SourceOrderType, using @OrderType from the
                    // search object.
                    if (searchField.BillKind == (int)BillKindEnum.PhoneOrder)
                    {
                        sql += " and  SourceOrderType=@OrderType";
                    }
                }

                // SQL Server limits rows with TOP, while the other branch puts LIMIT after ORDER
                // BY; both keep the 1000 newest matches.
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    return conn.Query<OrderHead>(
                        $"select TOP 1000 {GetColumns()} from {GetTableName()} a where 1=1 {sql} {GetMerSqlCon()} ORDER BY OrderDate DESC",
                        sqlParams);
                }
                else
                {
                    return conn.Query<OrderHead>(
                        $"select {GetColumns()} from {GetTableName()} a where 1=1 {sql} {GetMerSqlCon()} ORDER BY OrderDate DESC LIMIT 1000",
                        sqlParams);
                }
                
            }
        }

        /// <summary>
        /// Returns unpaid orders of one bill kind from startTime onward, newest first and at most
        /// 1000. Dapper passes the enum as its underlying integer to compare with BillKind.
        /// </summary>
        public IEnumerable<OrderHead> ListAllNotPaidOrders(DateTime startTime, BillKindEnum billKind)
        {
            using (var conn = GetDbConnection())
            {
                string sql; 
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    sql = $"select TOP 1000 {GetColumns()} from {GetTableName()} a where 1=1 and Credit=0 and OrderDate >= @StartTime and BillKind=@BillKind {GetMerSqlCon()} ORDER BY OrderDate DESC" ;
                    return conn.Query<OrderHead>(sql
                        , new {StartTime = startTime, BillKind = billKind});
                }
                else
                {
                    sql = $"select {GetColumns()} from {GetTableName()} a where 1=1 and Credit=0 and OrderDate >= @StartTime and BillKind=@BillKind {GetMerSqlCon()} ORDER BY OrderDate DESC LIMIT 1000" ;
                    return conn.Query<OrderHead>(sql
                        , new {StartTime = startTime, BillKind = billKind});
                }
                
            }
        }
        
        /// <summary>
        /// Returns the orders whose BookingNo is in a comma-separated list, at most 1000 and in no
        /// set order.
        /// </summary>
        public IEnumerable<OrderHead> ListOrderHByBookingNos(string bookingNos)
        {
            using (var conn = GetDbConnection())
            {
                string sql;
                var bookingNoList = SplitBookingNos(bookingNos);
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    sql = $"select TOP 1000 {GetColumns()} from {GetTableName()} a where BookingNo in @BookingNos {GetMerSqlCon()}" ;
                    // Dapper expands "in @BookingNos" into one parameter for each list entry.
                    return conn.Query<OrderHead>(sql, new { BookingNos = bookingNoList });
                }
                else
                {
                    sql = $"select {GetColumns()} from {GetTableName()} a where BookingNo in @BookingNos {GetMerSqlCon()} LIMIT 1000" ;
                    return conn.Query<OrderHead>(sql, new { BookingNos = bookingNoList });
                }
                
            }
        }

        /// <summary>
        /// Turns a comma list, quoted or not, into clean booking numbers. For example, "'B1',
        /// 'B2',,''" loses its spaces, splits into 'B1', 'B2' and '' (the empty piece between the
        /// two commas is dropped), has its quotes trimmed, and becomes [B1, B2] once the empty
        /// value is removed. A null input throws on Replace.
        /// </summary>
        private static List<string> SplitBookingNos(string bookingNos)
        {
            return bookingNos.Replace(" ", "")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(no => no.Trim('\''))
                .Where(no => no.Length > 0)
                .ToList();
        }

        /// <summary>
        /// Returns every order from time onward that has no Channel, where null and empty both
        /// count as no channel. The list is newest first and has no row cap.
        /// </summary>
        public IEnumerable<OrderHead> ListOrdersAfterSpecialTime(DateTime time)
        {
            using (var conn = GetDbConnection())
            {
                string sql = $"select {GetColumns()} from {GetTableName()} a where 1=1 and (Channel is null or Channel = '') and OrderDate >= @StartTime {GetMerSqlCon()} ORDER BY OrderDate DESC";
                return conn.Query<OrderHead>(sql
                    ,new {StartTime = time});
            }
        }

        /// <summary>
        /// Stores the result of a payment by passing only these eight columns of orderHead to
        /// UpdatePartialById, with OrderNo as the key.
        /// </summary>
        public bool UpdatePaidInfo(OrderHead orderHead)
        {
            return UpdatePartialById(orderHead.OrderNo,new[]{"Credit", "CheckoutCompleteTime", "Tips", "PaidAmount", "Surcharge", "InvoiceNo", "BuzUpdateAt", "SpecialCharge"},orderHead);
        }

        public bool UpdateOrderPrinted(string orderNo)
        {
            // Sets OrderPrinted to 1 for one order.
            return UpdatePartialById(orderNo,new[]{"OrderPrinted"}, new {OrderPrinted = 1});
        }

        public bool UpdateOrderCredit(string orderNo,bool isCredit)
        {
            // Credit holds the paid flag that the Credit=0 and Credit=1 filters in this class
            // test.
            return UpdatePartialById(orderNo, new[] { "Credit" }, new { Credit = isCredit });
        }
        public bool UpdateOrderInvoiceCode(string orderNo,string invoiceNo)
        {
            return UpdatePartialById(orderNo, new[] { "InvoiceNo" }, new { InvoiceNo = invoiceNo });
        }

        /// <summary>
        /// Takes a refunded share off an order in one statement. PaidAmount, Surcharge and
        /// SpecialCharge are rounded to two decimals after the subtraction. Tips is subtracted with
        /// no rounding. GST never goes below zero: with GST 1.50, subtracting 0.50 leaves 1.00,
        /// while subtracting 2.00 leaves 0.
        /// </summary>
        public bool SubstractOrderPaidAmount(string orderNo, decimal subPaidAmount, decimal subSurcharge, decimal subTips, decimal subGst, DateTime buzUpdateAt, decimal subSpecialCharge)
        {
            string sql = $"UPDATE {GetTableName()} SET PaidAmount= Round(PaidAmount-@SubPaidAmount,2),Surcharge=Round(Surcharge-@SubSurcharge,2),SpecialCharge=Round(SpecialCharge-@SubSpecialCharge,2),Tips=Tips-@SubTips,GST = case when GST-@GST>0 then GST-@GST else 0 end, BuzUpdateAt=@BuzUpdateAt where OrderNo=@OrderNo {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                // Returns true only when exactly one row changed; zero rows, or more than one,
                // gives false.
                return conn.Execute(sql, new { SubPaidAmount = subPaidAmount,SubSurcharge = subSurcharge,SubTips = subTips,GST = subGst,OrderNo = orderNo, BuzUpdateAt= buzUpdateAt, SubSpecialCharge = subSpecialCharge}) == 1;
            }
        }

        /// <summary>
        /// Builds the next invoice number as prefix + dateStr + a four-digit counter. It reads the
        /// largest existing InvoiceNo that starts with the same text and adds one to its counter.
        /// </summary>
        public string GetNextInvoiceNo(string invoiceNoInitial, string dateStr)
        {
            var max = 1;
            using (var conn = GetDbConnection())
            {
                // Max runs on strings, but since the counters are zero-padded to four digits, the
                // string order for one prefix matches the numeric order up to 9999.
                var orderNoStr = conn.Query<string>($"Select Max(InvoiceNo) From {GetTableName()} Where InvoiceNo Like @InvoicePrefix {GetMerSqlCon()}", new { InvoicePrefix = invoiceNoInitial.Replace(" ","") + dateStr + "%" }).FirstOrDefault();
                if (!string.IsNullOrEmpty(orderNoStr))
                {
                    // The counter is cut out at a fixed position: index 6 when there is no prefix,
                    // and index 7 otherwise. This assumes dateStr has six characters and the
                    // prefix has one. For example, with prefix "A", dateStr "XXXXXX" and a current
                    // maximum of "AXXXXXX0041", Substring(7,4) gives "0041".
                    if (invoiceNoInitial == "")
                    {
                        orderNoStr = orderNoStr.Substring(6, 4);
                    }
                    else
                    {
                        orderNoStr = orderNoStr.Substring(7, 4);
                    }
                    if (orderNoStr.Length == 3)
                    {
                        orderNoStr = (Convert.ToInt32(orderNoStr.Substring(0, 1)) + 1) + orderNoStr;
                    }
                    // Continuing the example, "0041" becomes 41 + 1 = 42. When nothing matched,
                    // max stays 1.
                    max = Convert.ToInt32(orderNoStr) + 1;
                }
                // PadLeft makes 42 into "0042", giving "AXXXXXX0042". From 10000 on, the counter
                // has five digits.
                return invoiceNoInitial + dateStr + max.ToString().PadLeft(4,'0');
            }
        }

        /// <summary>
        /// Lists paid orders (Credit=1) in the inclusive date range whose points are not uploaded
        /// yet. Each order must have a non-empty MemberID or at least one GIFTCARD payment row. No
        /// GetMerSqlCon condition is added. The rows are mapped to MerOrderNoVO.
        /// </summary>
        public IEnumerable<MerOrderNoVO> ListAllMerchantNotPointsUploadedOrderNo(DateTime startTime, DateTime endTime)
        {
            using (var conn = GetDbConnection())
            {
                // The null-check function name comes from DBCompatibleHelper, so a null MemberID
                // is treated as '' and fails the <>'' test.
                string sql = $"select {GetColumns()} from {GetTableName()} h where PointsUploaded=0 AND Credit=1 AND OrderDate>= @OrderStartTime AND OrderDate<=@OrderEndTime AND ({DBCompatibleHelper.FuncNameOfIsNull()}(MemberID,'')<>'' or exists(select * from {GetDefaultSplitTableName("recvacct")} r where r.OrderNo = h.OrderNo and r.Payby = 'GIFTCARD'))";
                return conn.Query<OrderHead>(sql,
                    new {OrderStartTime = startTime, OrderEndTime = endTime}).MapperList<OrderHead, MerOrderNoVO>();
            }
        }

        public bool UpdateOrderPointsUploaded(string orderNo)
        {
            // Marks one order's points as uploaded, which removes it from
            // ListAllMerchantNotPointsUploadedOrderNo.
            return UpdatePartialById(orderNo, new[] { "PointsUploaded" }, new { PointsUploaded = 1 });
        }

        /// <summary>
        /// Returns held orders whose HoldTime has reached endTime (HoldTime &lt;= endTime) and that
        /// still have at least one order item with PrintFlag=0.
        /// </summary>
        public IEnumerable<OrderHead> UnPrintHoldOrder(DateTime startTime, DateTime endTime)
        {
            // This is a format string, not an interpolated one: {0} is the columns, {1} the orderh
            // table, {2} the orderi table, {3} the merchant condition for alias h and {4} the one
            // for alias i. Any literal brace added here would need doubling.
            string sql = @"select {0} from {1} h where h.OrderDate>=@StartTime and h.HoldTime is not null and h.HoldTime <=@EndTime 
            and exists (select * from {2} i where h.OrderNo=i.OrderNo and i.PrintFlag=0 {4}) {3}";
            using (var conn = GetDbConnection())
            {
                string orderhStr = GetDefaultSplitTableName("orderh");
                string orderiStr = GetDefaultSplitTableName("orderi");
                return conn.Query<OrderHead>(string.Format(sql, GetColumns(),orderhStr,orderiStr, GetMerSqlCon("h"),GetMerSqlCon("i")),new { StartTime = startTime,EndTime = endTime});
            }
        }
        /// <summary>
        /// The counterpart for orders that were never held (HoldTime null). It takes orders from
        /// startTime to endTime inclusive that still have an unprinted item.
        /// </summary>
        public IEnumerable<OrderHead> UnPrintNormalOrder(DateTime startTime, DateTime endTime)
        {
            string sql = @"select {0} from {1} h where h.OrderDate>=@StartTime and h.OrderDate<=@EndTime 
            and h.HoldTime is null and exists (select * from {2} i where h.OrderNo=i.OrderNo and i.PrintFlag=0 {4}) {3}";
            using (var conn = GetDbConnection())
            {
                string orderhStr = GetDefaultSplitTableName("orderh");
                string orderiStr = GetDefaultSplitTableName("orderi");
                return conn.Query<OrderHead>(string.Format(sql, GetColumns(), orderhStr, orderiStr, GetMerSqlCon("h"), GetMerSqlCon("i")), new { StartTime = startTime, EndTime = endTime });
            }
        }

        /// <summary>
        /// The opposite of UnPrintHoldOrder: orders whose HoldTime is at or after endTime, with an
        /// unprinted item. An order whose HoldTime equals endTime is returned by both methods.
        /// </summary>
        public IEnumerable<OrderHead> GetHoldOrders(DateTime startTime, DateTime endTime)
        {
            string sql = @"select {0} from {1} h where h.OrderDate>=@StartTime and h.HoldTime is not null and h.HoldTime >=@EndTime 
            and exists (select * from {2} i where h.OrderNo=i.OrderNo and i.PrintFlag=0 {4}) {3}";
            using (var conn = GetDbConnection())
            {
                string orderhStr = GetDefaultSplitTableName("orderh");
                string orderiStr = GetDefaultSplitTableName("orderi");
                return conn.Query<OrderHead>(string.Format(sql, GetColumns(), orderhStr, orderiStr, GetMerSqlCon("h"), GetMerSqlCon("i")), new { StartTime = startTime, EndTime = endTime });
            }
        }

        /// <summary>
        /// Reads pending order item rows (PendingFlag=1) that were created or updated at or after
        /// startTime, and maps them onto OrderHead. Dapper fills only the properties whose names
        /// match the orderi columns.
        /// </summary>
        public IEnumerable<OrderHead> GetRangeOrders(DateTime startTime)
        {
            string sql = $"select * from {GetDefaultSplitTableName("orderi")} i where (i.CreateAt>=@StartTime or i.BuzUpdateAt>=@StartTime) and i.PendingFlag=1";
            using (var conn = GetDbConnection())
            {
                return conn.Query<OrderHead>(sql, new { StartTime = startTime });
            }
        }

        /// <summary>
        /// With a null key, no pending filter is applied. PendingEnum.Processing selects PendingOrder
        /// equal to Processing (0). Any other value selects everything that is not Processing, not just that
        /// value.
        /// </summary>
        public IEnumerable<OrderHead> GetTodayOrders(DateTime startTime, PendingEnum? key)
        {
            // An empty string means no pending filter, as when key is null.
            string pendingSql = "";
            if (key.HasValue)
            {
                pendingSql = $" AND h.PendingOrder{( key == PendingEnum.Processing?"=": "!=")}{(int)PendingEnum.Processing}";
            }
            // Only rows with ExperienceFlag=1 are returned. This query reads the split orderh
            // table and adds no merchant condition.
            string sql = $"SELECT {GetColumns()} FROM {GetDefaultSplitTableName("orderh")} h WHERE h.OrderDate>=@StartTime AND h.ExperienceFlag=1"+ pendingSql;
            using (var conn = GetDbConnection())
            {
                 return conn.Query<OrderHead>(sql,new { StartTime = startTime });
            }
        }

        /// <summary>
        /// Returns one order for the team from orderStartTime onward, or null if none matches. With
        /// several matches and no ORDER BY, the database decides which row comes first.
        /// </summary>
        public OrderHead GerOrderByTeamNo(DateTime orderStartTime, string teamNo)
        {
            using (var conn = GetDbConnection())
            {
                var order = conn.Query<OrderHead>($"select {GetColumns()} from {GetTableName()} where  OrderDate>=@StartTime and TeamNo = @TeamNo {GetMerSqlCon()}",new { StartTime = orderStartTime,TeamNo = teamNo }).FirstOrDefault();
                return order;
            }
        }

        /// <summary>
        /// Like the method above, but returns all unpaid (Credit=0) orders for the team as a list.
        /// </summary>
        public List<OrderHead> GerUnpaidOrdersByTeamNo(DateTime orderStartTime, string teamNo)
        {
            using (var conn = GetDbConnection())
            {
                var orders = conn.Query<OrderHead>($"select {GetColumns()} from {GetTableName()} where Credit=0 and  OrderDate>=@StartTime and TeamNo = @TeamNo {GetMerSqlCon()}", new { StartTime = orderStartTime, TeamNo = teamNo }).ToList();
                return orders;
            }
        }

        /// <summary>
        /// 获取桌号信息不包含时间
        /// </summary>
        public OrderHead GerOrderByTeamNo(string teamNo)
        {
            // Searches across all dates; as with the dated overload, the row returned when several
            // match is not fixed.
            using (var conn = GetDbConnection())
            {
                var order = conn.Query<OrderHead>($"select {GetColumns()} from {GetTableName()} where TeamNo = @TeamNo {GetMerSqlCon()}", new { TeamNo = teamNo }).FirstOrDefault();
                return order;
            }
        }

        /// <summary>
        /// Saves a notify status and stamps NotifyAt with the local time taken at the moment of the
        /// call.
        /// </summary>
        public bool UpdateOrderNotifyStatus(string orderNo, OrderNotifyStatus status)
        {
            DateTime updateTime = DateUtils.LocalTime;
            return UpdatePartialById(orderNo, new[] { "NotifyStatus", "NotifyAt" }, new { NotifyStatus = status, NotifyAt = updateTime });
        }

        /// <summary>
        /// The bool result of UpdatePartialById is discarded here, so the caller cannot tell
        /// whether any row changed.
        /// </summary>
        public void UpdateOrderCrmSeq(string orderNo, int crmSeq)
        {
            UpdatePartialById(orderNo, new[] { "CrmSeq" }, new { CrmSeq = crmSeq });
        }

        /// <summary>
        /// Joins orders from the hard-coded OrderH table to their PushProcess rows after startDate.
        /// Since the WHERE clause tests pp columns, orders with no PushProcess row are left out.
        /// startDate is sent as a string, and the database compares it with OrderDate.
        /// </summary>
        public IEnumerable<PushProcess> GetNoPushData(string startDate)
        {
            using (var conn = GetDbConnection())
            {
                var sql = @"SELECT * FROM OrderH oh LEFT JOIN PushProcess pp ON oh.OrderNo = pp.OrderNo WHERE oh.OrderDate > @StartDate AND pp.PushTime < 7 AND pp.PushStatus = 0";
                return conn.Query<PushProcess>(sql, new { StartDate = startDate });
            }
        }

        public void UpdateGuestInfo(OrderHead orderHead)
        {
            // nameof gives "GuestId" and "CustomerName", which match the property names of the
            // anonymous object that supplies the values.
            UpdatePartialById(orderHead.OrderNo, new[] { nameof(orderHead.GuestId), nameof(orderHead.CustomerName) }, new { orderHead.GuestId, orderHead.CustomerName });
        }

        public IEnumerable<OrderHead> ListOrdersByOrderNos(IEnumerable<string> orderNos)
        {
            var sql = $"select {GetColumns()} from {GetTableName()} where OrderNo in @orderNos";
            using (var conn = GetDbConnection())
            {
                return conn.Query<OrderHead>(sql, new { orderNos });
            }
        }

        public void UpdateOrderSourceType(string orderNo, int sourceType)
        {
            UpdatePartialById(orderNo, new[] { "SourceType" }, new { SourceType = sourceType });
        }

        /// <summary>
        /// Returns the PId of each listed order, reading the hard-coded OrderH table.
        /// </summary>
        public IEnumerable<long> ListPids(List<string> orderNos)
        {
            var sql = "SELECT PId FROM OrderH WHERE OrderNo in @OrderNos";
            using (var conn = GetDbConnection())
            {
                return conn.Query<long>(sql, new {OrderNos = orderNos});
            }
        }

        /// <summary>
        /// Writes the voucher ID, discount and amount together in one partial update.
        /// </summary>
        public void UpdateOrderVoucher(string orderNo,string voucherId, decimal VoucherDiscount,decimal VoucherAmount)
        {
            UpdatePartialById(orderNo, new[] { "VoucherID", "VoucherDiscount", "VoucherAmount" }, new { VoucherID = voucherId, VoucherDiscount = VoucherDiscount, VoucherAmount = VoucherAmount });
        }

        /// <summary>
        /// Sets both point fields of one order to zero; returns true only when exactly one row
        /// changed.
        /// </summary>
        public bool ResetCurrentPoints(string orderNo)
        {
            string sql = $"UPDATE {GetTableName()} SET CurrentPointsAmount= 0,CurrentPoints=0  where OrderNo=@OrderNo {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                return conn.Execute(sql, new {OrderNo = orderNo}) == 1;
            }
        }

        public void UpdateAmount(string orderNo, decimal amount)
        {
            UpdatePartialById(orderNo, new[] {"Amount"}, new { Amount = amount });
        }

        /// <summary>
        /// Like GerOrderByTeamNo, but returns every match from orderStartTime onward instead of
        /// only the first.
        /// </summary>
        public IEnumerable<OrderHead> GerOrdersByTeamNo(DateTime orderStartTime, string teamNo)
        {
            using (var conn = GetDbConnection())
            {
                var orders = conn.Query<OrderHead>($"select {GetColumns()} from {GetTableName()} where  OrderDate>=@StartTime and TeamNo = @TeamNo {GetMerSqlCon()}", new { StartTime = orderStartTime, TeamNo = teamNo });
                return orders;
            }
        }

        public bool UpdatePointMultiplierAmount(string orderNo, decimal pointMultiplierAmount)
        {
            return UpdatePartialById(orderNo, new[] { "PointMultiplierAmount" }, new { PointMultiplierAmount = pointMultiplierAmount });
        }

        public bool UpdateRefundPointMultiplierAmount(string orderNo, decimal refundPointMultiplierAmount)
        {
            return UpdatePartialById(orderNo, new[] { "RefundPointMultiplierAmount" }, new { RefundPointMultiplierAmount = refundPointMultiplierAmount });
        }

        public bool UpdateDepositAndPointsBalance(string orderNo, decimal depositBalance, decimal pointsBalance)
        {
            // nameof keeps the column names tied to the OrderHead properties, and those match the
            // anonymous object's property names.
            return UpdatePartialById(orderNo, new[] { nameof(OrderHead.DepositBalance), nameof(OrderHead.PointsBalance) }, new { DepositBalance = depositBalance, PointsBalance = pointsBalance });
        }

        /// <summary>
        /// Returns orders from orderStartTime onward that have a non-empty MemberID, with all
        /// columns and no merchant condition.
        /// </summary>
        public IEnumerable<OrderHead> ListOrdersWithMember(DateTime orderStartTime)
        {
            string sql = $"select {GetColumns()} from {GetTableName()} where OrderDate>= @OrderStartTime and MemberID is not null and MemberID != ''";
            using (var conn = GetDbConnection())
            {
                return conn.Query<OrderHead>(sql,
                    new { OrderStartTime = orderStartTime});
            }
        }

        /// <summary>
        /// Returns OrderNo and MemberID pairs for the given orders. A null or empty input gives an
        /// empty list without opening a connection.
        /// </summary>
        public IEnumerable<OrderMemberVO> ListOrderMembersByOrderNos(IEnumerable<string> orderNos)
        {
            if (orderNos == null)
                return new List<OrderMemberVO>();
            // An input that is already an IList is used as it is, so a lazy sequence is enumerated
            // only once, for the Count check and the query together.
            var orderNodsList = orderNos as IList<string> ?? orderNos.ToList();
            if (orderNodsList.Count == 0)
                return new List<OrderMemberVO>();
            string sql = $"select OrderNo, MemberID from {GetTableName()} where OrderNo in @OrderNos {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                return conn.Query<OrderMemberVO>(sql, new { OrderNos = orderNodsList });
            }
        }

        /// <summary>
        /// The same member filter as ListOrdersWithMember, but it returns only OrderNo and MemberID
        /// and adds the merchant condition.
        /// </summary>
        public IEnumerable<OrderMemberVO> ListOrderMembersWithMember(DateTime orderStartTime)
        {
            string sql = $"select OrderNo, MemberID from {GetTableName()} where OrderDate>= @OrderStartTime and MemberID is not null and MemberID != '' {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                return conn.Query<OrderMemberVO>(sql,
                    new { OrderStartTime = orderStartTime});
            }
        }

        /// <summary>
        /// Returns the order numbers whose OrderDate falls between dateFrom and dateTo, with both
        /// ends included.
        /// </summary>
        public IEnumerable<string> ListOrderNosByOrderDate(DateTime dateFrom, DateTime dateTo)
        {
            string sql = $"select OrderNo from {GetTableName()} where OrderDate>=@DateFrom and OrderDate<=@DateTo {GetMerSqlCon()}";
            using (var conn = GetDbConnection())
            {
                return conn.Query<string>(sql, new { DateFrom = dateFrom, DateTo = dateTo });
            }
        }
    }
}
