/*
 * Builds and runs the SQL behind a daily sales report through Dapper, with one public method per
 * total, breakdown or list, each limited to the inclusive window from startTime to endTime. Most
 * methods follow the same steps. They start from a SQL template, add optional filters for machine
 * IDs, bill kind and operator name, and append the fragments returned by GetMerSqlCon. They then
 * fill {0}/{1} placeholders with names from GetDefaultSplitTableName and read one row or a list
 * over a connection from GetDbConnection. No fields are declared here, and every method that
 * queries opens and disposes its own connection, so the methods can be called in any order.
 * OpenReceiveQuery and OpenGiftQuery run several queries and merge the rows in memory, and
 * OpenItemGroupQuery groups raw order lines in memory rather than in SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Query.Service.Domain.Entity;
using Ralvario.Quokka.Query.Service.Domain.Repository;
using Dapper;

namespace Ralvario.Quokka.Query.Repository
{
    /// <summary>
    /// 当日报告Repository
    /// </summary>
    public class DailyReportRepository : AbstractRepository, IDailyReportRepository
    {
        #region 全部
        /// <summary>
        /// 分类查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public IEnumerable<DailyReportCategory> OpenCategoryQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // On SQL Server the order-line table gets a table hint that forces the index
            // idx_odi_o_ic. For any other DatabaseType the tag stays empty, so placeholder {4}
            // adds nothing to the SQL.
            var forceIndexTag = "";
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                forceIndexTag = " WITH (INDEX(idx_odi_o_ic)) ";
            }
            // The bounds are formatted to whole seconds and written into the SQL as string
            // literals, so fractional seconds are dropped. An endTime of 23:59:59.900 compares as
            // '23:59:59', and a line stamped 23:59:59.500 then falls outside. The StartTime and
            // EndTime parameters are still passed to Dapper, but this query's text never
            // references them.
            var strStartTime = startTime.ToString("yyyy-MM-dd HH:mm:ss");
            var strEndTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The inner derived table keeps one row per order line. Price is set to 0 when
            // giftFlag isn't 0, and PaidQty equals Qty only when the header's Credit is 1,
            // otherwise 0. The outer level groups by an instruction flag (Condition 0 or 9 gives
            // 0, anything else 1), the category code and the category. Amount sums Price*Qty, and
            // PaidAmount sums Price*PaidQty rounded to two places. Example: a line with Qty 3,
            // Price 2.50 and Credit 1 adds 3 to TotalQty and PaidQty and 7.50 to Amount and
            // PaidAmount. With giftFlag 1, it adds only the two quantities.
            var query = @"select case when orderi.Condition IN(0,9) then 0 else 1 end IsInstruction, 
category.Code, 
orderi.Category as PrimeCategory, 
Sum(orderi.Qty) As TotalQty, 
Sum(orderi.Price * orderi.Qty) As Amount, 

Sum( orderi.PaidQty )*1.0   AS PaidQty,
round(Sum( orderi.Price * orderi.PaidQty ),2) AS PaidAmount 

from 
(select orderi.OrderNo,orderi.Qty,
(CASE WHEN orderi.giftFlag = 0 THEN orderi.Price ELSE 0 END) Price,
orderi.Condition,
(orderi.CategoryCode) CategoryCode, category.Category,
(CASE WHEN orderh.Credit = 1 THEN orderi.Qty ELSE 0 END) PaidQty 
 from {0} AS orderi  {4} 
 LEFT JOIN category ON category.Code=orderi.CategoryCode
 INNER JOIN menuitem ON orderi.ItemCode=menuitem.ItemCode
 INNER JOIN {1} AS orderh ON orderh.OrderNo=orderi.OrderNo
 WHERE 1 = 1 {2}) orderi
left JOIN category ON orderi.CategoryCode=category.Code
WHERE 1=1 {3}
Group By (case when orderi.Condition IN(0,9) then 0 else 1 end), 
category.Code, orderi.Category Order By category.Code";

            // sqlStrCon collects the filters that go into the inner WHERE through placeholder {2}.
            // The order-date clause is always appended, so sqlStrCon is never empty by the time it
            // is checked, and it always gets the leading " and ".
            var sqlStrCon = "";

            if (!includePriceZeroItem)
            {
                // The price test runs inside the derived table on the stored orderi.Price, before
                // gift lines are zeroed, so a gift line whose stored price is nonzero still
                // passes. A line priced 0.004 or -0.009 is dropped; one priced -0.50 is kept
                // because the absolute value is compared.
                sqlStrCon += " ABS(orderi.Price) >= 0.01 and ";
            }
            // The date window is checked against the header's OrderDate using the second-precision
            // literals built above, not the Dapper parameters.
            sqlStrCon += $"orderh.OrderNo = orderi.OrderNo and OrderDate >= '{strStartTime}' and OrderDate <= '{strEndTime}'";

            // Dapper expands IN @MachineIDs into one parameter per list element. A null or empty
            // list adds no machine filter at all, so every machine is counted; the same rule holds
            // in every method below that takes machineIDs.
            if (machineIDs != null && machineIDs.Count() > 0)
            {
                sqlStrCon += " and orderh.MachineID IN @MachineIDs";
            }
            // The bill kind is written into the SQL as its integer text, not as a parameter. A
            // null billKind adds no bill-kind filter, which is the same in all the methods below.
            if (billKind != null)
                sqlStrCon += $" and BillKind={billKind.Value.ToString()}";
            // A null, empty or whitespace-only name counts as absent and adds no operator filter.
            // When a name is given, it is matched through the @OpName parameter.
            if (!string.IsNullOrWhiteSpace(opName))
            {
                sqlStrCon += " and orderh.OpName=@OpName";
            }

            // The GetMerSqlCon fragments for all four aliases join the inner filter.
            // GetMerSqlCon("category") is also passed on its own as {3}, so the outer join to
            // category gets the same condition in the outer WHERE.
            sqlStrCon += GetMerSqlCon("category");
            sqlStrCon += GetMerSqlCon("menuitem");
            sqlStrCon += GetMerSqlCon("orderi");
            sqlStrCon += GetMerSqlCon("orderh");
            if (!string.IsNullOrEmpty(sqlStrCon))
                sqlStrCon = " and " + sqlStrCon;
            // Placeholders: {0} and {1} take the split table names for order lines and headers,
            // {2} the inner filter, {3} the outer category fragment and {4} the index hint.
            // string.Format scans the whole SQL, so any literal brace added to the template must
            // be doubled or the call throws.
            query = string.Format(query, GetDefaultSplitTableName("orderi"), GetDefaultSplitTableName("orderh"), sqlStrCon, GetMerSqlCon("category"), forceIndexTag);

            using (var connection = GetDbConnection())
            {
                // Dapper's Query buffers rows by default, so the returned sequence is fully read
                // before the using block disposes the connection.
                return connection.Query<DailyReportCategory>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }
        }

        /// <summary>
        /// 交收查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public IEnumerable<DailyReportRecvAcct> OpenReceiveQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {

            // The first of three queries covers gift-card sales and deposits, which are combined
            // with UNION ALL and grouped by payment method (aliased PayBy) and LinkToDevice. Each
            // group gets a summed amount and a row count. These rows become list1 and are later
            // added on top of the order payments.
            var query = @"Select PayBy, LinkToDevice, Sum(Amount) As Amount, count(*) as Qty  From ( ";
            // Gift-card rows count PaidAmount minus Change; the Change column name goes through
            // DBCompatibleHelper.ConvertKeyword first. The GetMerSqlCon text for giftcardsales and
            // payment is inserted between the ON clause and Where, so it belongs to the join
            // rather than the WHERE.
            query += "Select PaymentMethod As PayBy, LinkToDevice, (PaidAmount - " + DBCompatibleHelper.ConvertKeyword("Change") + ") As Amount From giftcardsales Left Join payment On payment.Payment=giftcardsales.PaymentMethod " + GetMerSqlCon("giftcardsales") + GetMerSqlCon("payment") + " Where SalesDate >=@StartTime and SalesDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count() > 0)
            {
                // Each half of the union carries its own machine and operator filters, so both
                // must be edited together. Bill kind is not applied to gift cards or deposits.
                query += " and giftcardsales.MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            // Deposit rows contribute Amount plus Surcharge and use DepositDate for the window.
            // GetMerSqlCon for deposittable and payment again sits between the ON clause and
            // Where.
            query += @" Union All Select PaymentMethod As PayBy, LinkToDevice, (Amount + Surcharge) As Amount From deposittable Left Join payment On payment.Payment = deposittable.PaymentMethod " + GetMerSqlCon("deposittable") + GetMerSqlCon("payment") + "Where DepositDate>=@StartTime and DepositDate<=@EndTime";

            if (machineIDs != null && machineIDs.Count() > 0)
            {
                query += " and deposittable.MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            // Grouping runs over the whole union. A PayBy used by both gift cards and deposits
            // therefore yields one row per LinkToDevice with the combined Amount and Qty.
            query += ") As AAA Group By PayBy, LinkToDevice Order By PayBy";

            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("recvacct"));
            IEnumerable<DailyReportRecvAcct> list1;
            using (var connection = GetDbConnection())
            {
                list1 = connection.Query<DailyReportRecvAcct>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }

            // The second query (list2) counts order payments per PayBy and LinkToDevice and
            // returns 0 as Amount; only its Qty is used later. It skips ROUNDING rows, rows whose
            // DepositID is nonzero, and rows whose PaymentFlag is 1 or 2. GetMerSqlCon("orderh")
            // is spliced into the middle of the WHERE, between the two AccountDate tests.
            query = "Select PayBy, LinkToDevice, 0 As Amount, count(*) as Qty  From (Select PayBy, LinkToDevice, recvacct.PaidAmount As Amount From {0} AS orderh left join {1} AS recvacct on orderh.OrderNo=recvacct.OrderNo Left Join payment On (payment.Payment = recvacct.PayBy) " + GetMerSqlCon("recvacct") + GetMerSqlCon("payment") + "Where  PayBy<>'ROUNDING' and AccountDate>=@StartTime" + GetMerSqlCon("orderh") + " and AccountDate<=@EndTime and ((DepositID = 0) or (DepositID Is Null)) and recvacct.PaymentFlag not in (1,2) ";
            if (machineIDs != null && machineIDs.Count() > 0)
            {
                // The payment-row filters use the recvacct columns for machine and operator, while
                // BillKind comes from the joined header.
                query += " and recvacct.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            query += ") As AAA Group By PayBy, LinkToDevice Order By PayBy";
            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("recvacct"));
            IEnumerable<DailyReportRecvAcct> list2;
            using (var connection = GetDbConnection())
            {
                list2 = connection.Query<DailyReportRecvAcct>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }

            // The third query (list3) sums PaidAmount per PayBy and LinkToDevice with the same
            // filters as list2, except that every PaymentFlag is kept. Its Qty is 0 and is
            // replaced from list2 during the merge. Headers and payments are joined with a comma,
            // with the OrderNo match placed in the WHERE.
            query = "Select PayBy, LinkToDevice, sum(Amount) As Amount, 0 as Qty  From (Select PayBy, LinkToDevice, recvacct.PaidAmount As Amount From {0} AS orderh, {1} AS recvacct Left Join payment On (payment.Payment = recvacct.PayBy) " + GetMerSqlCon("recvacct") + GetMerSqlCon("payment") + "Where orderh.OrderNo=recvacct.OrderNo and PayBy<>'ROUNDING' and AccountDate>=@StartTime" + GetMerSqlCon("orderh") + " and AccountDate<=@EndTime and ((DepositID = 0) or (DepositID Is Null))  ";
            if (machineIDs != null && machineIDs.Count() > 0)
            {
                query += " and recvacct.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            query += ") As AAA Group By PayBy, LinkToDevice Order By PayBy";
            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("recvacct"));
            IEnumerable<DailyReportRecvAcct> list3;
            using (var connection = GetDbConnection())
            {
                list3 = connection.Query<DailyReportRecvAcct>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }
            // Each list3 row takes its count from the first list2 row with the same PayBy, then
            // adds the amount and count from the first list1 row with that PayBy. Matching looks
            // at PayBy only, so LinkToDevice differences are ignored. Example: list3 CASH
            // 100.00/0, list2 CASH 0/5 and list1 CASH 20.00/2 give CASH with Amount 120.00 and Qty
            // 7.
            var resultList = new List<DailyReportRecvAcct>();
            foreach (var item in list3)
            {
                var _otherItem = list2.FirstOrDefault(x => x.PayBy == item.PayBy);
                // The list3 row object is changed in place. If list2 has no row for this PayBy,
                // the 0 from list3 stays as the count.
                if (_otherItem != null)
                    item.Qty = _otherItem.Qty;
                var _primeitem = list1.FirstOrDefault(x => x.PayBy == item.PayBy);
                // A fresh object is built so that adding list1's figures leaves both list3's row
                // and list1's row unchanged.
                var _currentItem = new DailyReportRecvAcct()
                {
                    Amount = item.Amount,
                    LinkToDevice = item.LinkToDevice,
                    PayBy = item.PayBy,
                    PrintPayBy = item.PrintPayBy,
                    Qty = item.Qty
                };
                if (_primeitem != null)
                {
                    _currentItem.Amount += _primeitem.Amount;
                    _currentItem.Qty += _primeitem.Qty;
                }
                resultList.Add(_currentItem);
            }

            // Gift-card or deposit methods that never appear among order payments are added as
            // they are. PayBy values found only in list2 never reach the result, because the loop
            // above walks list3.
            foreach (var otherItem in list1)
            {
                if (!resultList.Any(x => x.PayBy == otherItem.PayBy))
                {
                    var item = new DailyReportRecvAcct()
                    {
                        Amount = otherItem.Amount,
                        LinkToDevice = otherItem.LinkToDevice,
                        PayBy = otherItem.PayBy,
                        PrintPayBy = otherItem.PrintPayBy,
                        Qty = otherItem.Qty
                    };

                    resultList.Add(item);
                }
            }
            return resultList;

        }

        /// <summary>
        /// 获取门店销售饼图
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public IEnumerable<DailyReportItemGroup> OpenItemGroupQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // This is the same SQL Server index hint as in OpenCategoryQuery; here it lands right
            // after the orderi alias through {0}.
            var forceIndexTag = "";
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                forceIndexTag = " WITH (INDEX(idx_odi_o_ic)) ";
            }
            var strStartTime = startTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The line-level CreateAt lower bound starts five days before startTime, while the
            // header's OrderDate must still fall inside the window. For a window starting at
            // midnight on day D, lines created from midnight of day D minus 5 onward qualify, as
            // long as their header's OrderDate is in the window.
            var strPrimeStartTime = startTime.AddDays(-5).ToString("yyyy-MM-dd HH:mm:ss");
            var strEndTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The query returns one raw row per order line with no SQL grouping. Lines with Qty 0
            // are skipped, Price is 0.0 for gift lines, and PaidQty equals Qty only when the
            // header's Credit is 1. The tables are joined with commas and matched in the WHERE,
            // and the template names orderi and orderh directly rather than through
            // GetDefaultSplitTableName.
            var query = @"
SELECT

    orderi.Condition,
(case when orderi.Condition IN(0,9) then 0 else 1 end) IsInstruction,
    ItemGroup,
    orderi.Qty,
    (CASE WHEN orderi.giftFlag = 0 THEN orderi.Price ELSE 0.0 END) Price,
    (CASE WHEN orderh.Credit = 1 THEN orderi.Qty ELSE 0.0 END) PaidQty
    From menuitem,
	orderi AS orderi {0} ,
	orderh AS orderh
WHERE menuitem.ItemCode=orderi.ItemCode and orderi.Qty <> 0 and ";

            // As in OpenCategoryQuery, the test uses the stored price, so gift lines with a
            // nonzero stored price are kept even though their Price column reads 0.0.
            if (!includePriceZeroItem)
            {
                query += " ABS(orderi.Price) >= 0.01 and ";
            }
            query += $"orderh.OrderNo = orderi.OrderNo and OrderDate >= '{strStartTime}' and OrderDate <= '{strEndTime}'";
            query += $" and orderi.CreateAt >= '{strPrimeStartTime}' and orderi.CreateAt <= '{strEndTime}'";
            if (machineIDs != null && machineIDs.Count() > 0)
            {
                query += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += $" and orderh.BillKind={billKind.Value.ToString()}";
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            // The only placeholder is {0}, the index hint, so the rest of this SQL must stay free
            // of braces.
            query = string.Format(query, forceIndexTag);
            IEnumerable<DailyReportItemGroupSub> itemGroupList;
            using (var connection = GetDbConnection())
            {
                itemGroupList = connection.Query<DailyReportItemGroupSub>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }

            // Lines are grouped by instruction flag and item group. Qty and PaidQty are summed,
            // Amount is the sum of Qty×Price, and PaidAmount is the sum of Price×PaidQty rounded
            // to two places with midpoints away from zero, so 0.125 becomes 0.13. Example: lines
            // (Qty 2, Price 1.50, PaidQty 2) and (Qty 1, Price 4.00, PaidQty 0) in one group give
            // Qty 3, Amount 7.00, PaidQty 2 and PaidAmount 3.00.
            var data = itemGroupList
                .GroupBy(x => new { x.IsInstruction, x.ItemGroup })
                .Select(group =>
                new DailyReportItemGroup
                {
                    IsInstruction = group.Key.IsInstruction,
                    PrimeItemGroup = group.Key.ItemGroup,
                    Qty = group.Sum(x => x.Qty),
                    Amount = group.Sum(x => x.Qty * x.Price),
                    PaidQty = group.Sum(x => x.PaidQty),
                    PaidAmount = Math.Round(group.Sum(x => x.Price * x.PaidQty), 2, MidpointRounding.AwayFromZero)
                })
                .ToList();
            return data;
        }

        #endregion

        #region 付款方式
        /// <summary>
        /// 获取EFTPOS付款
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetEFTPOSPayment(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums order payments whose payment method has EFTPOSPayment = 1, skipping Rounding
            // rows and rows whose DepositID is nonzero. The sum is wrapped in the function named
            // by DBCompatibleHelper.FuncNameOfIsNull with 0 as the second argument, so an empty
            // window can read as 0 rather than NULL.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(recvacct.PaidAmount),0) As Amount From {0} AS recvacct, payment ";
            // The header table is joined only when billKind is set, because BillKind is the only
            // header column used. The three billKind blocks add the table, the join condition and
            // the filter, and they must stay in step. Without a bill kind, {1} never appears and
            // the second Format argument goes unused.
            if (billKind != null)
                query += ", {1} AS orderh ";
            query += @"Where recvacct.PayBy=payment.Payment and EFTPOSPayment=1  and PayBy<>'Rounding' and ((DepositID = 0) or (DepositID Is Null))  and AccountDate>=@StartTime and AccountDate<=@EndTime";
            if (billKind != null)
                query += " and recvacct.OrderNo=orderh.OrderNo ";
            if (machineIDs != null && machineIDs.Count() > 0)
                query += " and recvacct.MachineID IN @MachineIDs";
            if (billKind != null)
                query += " and orderh.BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            // Both GetMerSqlCon fragments go at the very end, after every optional filter.
            query += GetMerSqlCon("recvacct") + GetMerSqlCon("payment");
            query = string.Format(query, GetDefaultSplitTableName("recvacct"), GetDefaultSplitTableName("orderh"));

            using (var connection = GetDbConnection())
            {
                // FirstOrDefault on a decimal gives 0 if no row comes back at all.
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取EFTPOS支付 2
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        public decimal GetEFTPOSPayment2(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {

            // Totals gift-card sales paid with a method whose EFTPOSPayment is 1, counting each
            // row as PaidAmount minus Change and using SalesDate for the window. The header table
            // isn't involved, so no bill-kind filter exists here.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(PaidAmount - " + DBCompatibleHelper.ConvertKeyword("Change") + "),0) As PaidAmount From giftcardsales, payment Where giftcardsales.PaymentMethod = payment.Payment and EFTPOSPayment=1 and SalesDate>=@StartTime and SalesDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and giftcardsales.MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            query += GetMerSqlCon("giftcardsales") + GetMerSqlCon("payment");

            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取EFTPOS支付 3
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        public decimal GetEFTPOSPayment3(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {
            // Totals deposits paid with an EFTPOS-flagged method as Amount plus Surcharge, using
            // DepositDate for the window. The result is wrapped in the same null-replacement
            // function with 0.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(Amount + Surcharge),0) As Amount From deposittable, payment Where deposittable.PaymentMethod=payment.Payment and EFTPOSPayment=1  and DepositDate>=@StartTime and DepositDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and deposittable.MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            query += GetMerSqlCon("deposittable") + GetMerSqlCon("payment");

            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }
        #endregion

        #region 功能键

        /// <summary>
        /// 获取总圆角支付
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        /// <param name="billKind">销售类型</param>
        public decimal GetTotalRoundingAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums PaidAmount of payment rows whose PayBy is ROUNDING. The rows are joined to
            // their headers so that BillKind can be filtered, and the window is tested on
            // AccountDate, the payment date, not on OrderDate.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(recvacct.PaidAmount),0) From {0} AS recvacct, {1} AS orderh Where recvacct.OrderNo=orderh.OrderNo and PayBy='ROUNDING' and AccountDate>=@StartTime and AccountDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and recvacct.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            query += GetMerSqlCon("recvacct") + GetMerSqlCon("orderh");
            query = string.Format(query, GetDefaultSplitTableName("recvacct"), GetDefaultSplitTableName("orderh"));

            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取当日汇总小数误差支付
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetTotalDropFractionAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums the header column DropFraction over orders whose OrderDate falls in the window.
            // GetMerSqlCon is called with no alias because only one table is read.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(DropFraction),0) From {0} AS orderh Where (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon();
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取现金支出
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public decimal GetCashPayOutAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName, bool includePriceZeroItem)
        {
            // Sums Amount from payouttable by PaymentDate, with optional machine and operator
            // filters. Neither bill kind nor the zero-price flag affects this figure.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(Amount),0) From payouttable Where PaymentDate>=@StartTime and PaymentDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            query += GetMerSqlCon();
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取换零
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public DailyReportCashFloat GetCashFloatInfo(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // Returns summed CashIn and CashOut from cashfloattable by OpDate. These sums have no
            // null-replacement wrapper, so when nothing matches both columns come back as NULL in
            // the single row the aggregate yields.
            var query = @"Select Sum(CashIn) As CashIn, Sum(CashOut) As CashOut From cashfloattable Where OpDate>=@StartTime and OpDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            query += GetMerSqlCon();
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportCashFloat>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取储值记录
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public DailyReportDeposit GetDepositInfo(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // Returns summed deposit Amount as TotalDeposit and summed Surcharge by DepositDate.
            // As with the cash-float query, an empty window yields NULL columns rather than zeros.
            var query = @"Select Sum(Amount) As TotalDeposit, Sum(Surcharge) As Surcharge   From deposittable Where DepositDate>=@StartTime and DepositDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }

            query += GetMerSqlCon();
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportDeposit>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取GST
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public DailyReportPriceGST GetGSTPriceInfo(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // Sums the header money columns and Persons for orders whose PriceIncludesGST isn't 0.
            // GetNotGSTPriceInfo runs the same sums for PriceIncludesGST = 0, so together the two
            // cover every header whose flag isn't NULL.
            var query = "Select Sum(Amount) As Amount, Sum(GST) As GST, Sum(Tips) As Tips, Sum(Persons) As Persons, Sum(ServiceCharge) As ServiceCharge, Sum(SpecialCharge) As SpecialCharge, Sum(OtherCharge) As OtherCharge,Sum(PackageCharge) As PackageCharge,Sum(DeliveryFee) As DeliveryFee, Sum(Surcharge) As Surcharge From {0} orderh Where (PriceIncludesGST <> 0) and (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon();
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportPriceGST>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取Not GST
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public DailyReportPriceGST GetNotGSTPriceInfo(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // This is the counterpart of GetGSTPriceInfo for headers with PriceIncludesGST = 0.
            // The column list is the same apart from its order, so both map onto
            // DailyReportPriceGST.
            var query = "Select Sum(Amount) As Amount, Sum(GST) As GST, Sum(Tips) As Tips, Sum(Persons) As Persons, Sum(ServiceCharge) As ServiceCharge, Sum(OtherCharge) As OtherCharge,sum(PackageCharge) as PackageCharge,Sum(DeliveryFee) As DeliveryFee, Sum(Surcharge) As Surcharge, Sum(SpecialCharge) As SpecialCharge From {0} orderh Where (PriceIncludesGST = 0) and (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon();
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportPriceGST>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取折扣
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetDiscountAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums Price times Qty over every line of the headers that match. The header and line
            // split tables are joined on OrderNo, and the window is tested on OrderDate.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(orderi.Price * Qty),0) From {0} AS orderh, {1} AS orderi Where (orderh.OrderNo=orderi.OrderNo) and (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon("orderh") + GetMerSqlCon("orderi");
            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("orderi"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取折扣 2
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetDiscountAmount2(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums the header Amount column over matching orders, wrapped so that an empty window
            // returns 0.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(Amount),0) From {0} orderh Where (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon();
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取Voucher情况
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public DailyReportVoucher GetVoucherAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums VoucherAmount and VoucherDiscount from matching headers into one row. These
            // sums have no null-replacement wrapper.
            var query = "Select Sum(VoucherAmount) As VoucherAmount, Sum(VoucherDiscount) As VoucherDiscount From {0} orderh Where (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon();
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportVoucher>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取已兑换积分
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetRedeemPoints(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            var query = "select " + DBCompatibleHelper.FuncNameOfIsNull() + "(sum(h.RedeemPoints + h.ExchangePoints),0) from ( Select h.OrderNo," + DBCompatibleHelper.FuncNameOfIsNull() + "(h.RedeemPoints,0) as RedeemPoints,Sum(" + DBCompatibleHelper.FuncNameOfIsNull() + "(i.OriginalPrice,0)*" + DBCompatibleHelper.FuncNameOfIsNull() + "(RedeemItem,0)) as ExchangePoints From {0} h  left join {1} i on h.OrderNo=i.OrderNo " + GetMerSqlCon("h") + GetMerSqlCon("i") + " Where h.OrderDate>=@StartTime and h.OrderDate <=@EndTime ";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and h.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and h.BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and h.OpName=@OpName";
            }
            // The optional filters must come before this closing group-by, because they belong to
            // the inner WHERE.
            query += " group by h.OrderNo,h.RedeemPoints)h";
            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("orderi"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取已收挂账付款
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetReceivedAccountPayment(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums payments made in the window for orders placed before startTime: OrderDate must
            // be earlier than StartTime while AccountDate falls in the window. Payment rows with a
            // nonzero DepositID are excluded.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(recvacct.PaidAmount),0) As PaidAmount From {0} AS recvacct, {1} AS orderh Where (orderh.OrderNo=recvacct.OrderNo) and ((DepositID = 0) or (DepositID Is Null)) and (OrderDate<@StartTime) and (AccountDate>=@StartTime) and (AccountDate<=@EndTime) ";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and recvacct.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            query += GetMerSqlCon("recvacct") + GetMerSqlCon("orderh");
            query = string.Format(query, GetDefaultSplitTableName("recvacct"), GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取礼品卡销售
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        public decimal GetGiftcardSales(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {
            // Each gift-card row counts as CardAmount minus Discount plus Surcharge, with NULLs in
            // Discount or Surcharge read as 0, rounded to two places before summing. Example: 50 -
            // 5 + 1.234 gives 46.23.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(Round(CardAmount - " + DBCompatibleHelper.FuncNameOfIsNull() + "(Discount,0) + " + DBCompatibleHelper.FuncNameOfIsNull() + "(Surcharge,0), 2)),0) As Total From giftcardsales Where SalesDate>=@StartTime and SalesDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and OpName=@OpName";
            }
            query += GetMerSqlCon();
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取提前点单-当日支付
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetPrePaidOrder(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums DEPOSIT payments for orders placed in the window, keeping only payments with
            // AccountDate strictly before EndTime. The machine filter here uses the header's
            // MachineID, unlike the payment-based methods above.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(recvacct.PaidAmount),0) From {0} AS recvacct, {1} AS orderh Where recvacct.OrderNo=orderh.OrderNo and (Payby='DEPOSIT') and (OrderDate>=@StartTime) and (OrderDate<=@EndTime) and (AccountDate<@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon("recvacct") + GetMerSqlCon("orderh");
            query = string.Format(query, GetDefaultSplitTableName("recvacct"), GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取挂账付款销售
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public DailyReportOutStanding GetAccountPaymentSales(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // UNION ALL of two branches that the outer level adds up and rounds to two places. The
            // first branch sums payments in the window for credit orders (Credit not 0,
            // PriceIncludesGST not 0); the second sums those orders' Amount plus every charge,
            // Tips and Surcharge as Sales. Here OrderDate must be strictly after StartTime.
            // Example: one order of 40 with charges of 5, paid 30, gives Sales 45 and PaidAmount
            // 30.
            var query = @"
SELECT round(SUM(Sales),2) as Sales, round(sum(PaidAmount),2) as PaidAmount 
FROM(
Select 0 as Sales, 
Sum(PaidAmount) As PaidAmount From recvacct AS recvacct 
where AccountDate >= @StartTime 
AND AccountDate <= @EndTime 
and orderNo in (
select orderNo
from orderh 
where (Credit <> 0) and (PriceIncludesGST <> 0) 
and (OrderDate> @StartTime) 
and (OrderDate<=@EndTime) 
{0}
) 
UNION ALL
select sum(Amount + ServiceCharge + 
OtherCharge +PackageCharge + DeliveryFee + Tips + Surcharge + SpecialCharge)  As Sales,0 as  PaidAmount
from orderh 
where (Credit <> 0) and (PriceIncludesGST <> 0) 
and (OrderDate> @StartTime) 
and (OrderDate<=@EndTime) 
{0}
) AA
;";

            // The same filter text fills both {0} slots: inside the IN subquery and in the Sales
            // branch. The payment rows themselves are filtered only through which orders they
            // belong to.
            var sqlStrCon = "";

            if (machineIDs != null && machineIDs.Count() > 0)
            {
                sqlStrCon += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                sqlStrCon += $" and BillKind={billKind.Value.ToString()}";
            if (!string.IsNullOrWhiteSpace(opName))
            {
                sqlStrCon += " and orderh.OpName=@OpName";
            }
            query = string.Format(query, sqlStrCon);

            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportOutStanding>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取未收挂账付款
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public DailyReportOutStanding GetOutStandings(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Covers credit orders with PriceIncludesGST = 0, whose Sales add GST on top of the
            // charges. Each order is left-joined to its summed payments in the window, excluding
            // PaymentFlag 2. An order with no such payments gets a NULL PaidAmount, which SUM
            // skips, so it still counts fully in Sales.
            var query = "Select Sum(Sales) As Sales, Sum(PaidAmount) As PaidAmount From (Select orderh.OrderNo, Amount + ServiceCharge + OtherCharge +PackageCharge + DeliveryFee + Tips + Surcharge + GST As Sales,Temp.PaidAmount From {0} AS orderh Left Join (Select OrderNo, Sum(PaidAmount) As PaidAmount From {1} AS recvacct where AccountDate >= @StartTime AND AccountDate <= @EndTime  and PaymentFlag !=2 " + GetMerSqlCon() + " Group By OrderNo) As Temp On Temp.OrderNo=orderh.OrderNo " + GetMerSqlCon("orderh") + "Where (Credit <> 0) and (PriceIncludesGST = 0) and (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            // This closes the derived table AA, so the filters above must be added before it.
            query += " ) AA";
            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("recvacct"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportOutStanding>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取作废金额
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public DailyReportVoid GetVoidAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums Price×Qty and Qty over lines with negative Qty, which yields negative totals.
            // Lines whose SpecialOrder starts with "Merge to table" or "Transfer to table" are
            // left out. The explicit IS NULL branch keeps lines with no SpecialOrder, since NOT
            // LIKE on NULL is never true.
            var query = "Select Sum(Price * Qty) As VoidAmount, Sum(Qty) As VoidQty From {0} AS orderh, {1} AS orderi Where orderh.OrderNo=orderi.OrderNo and orderi.Qty < 0  and (SpecialOrder NOT Like 'Merge to table%' AND SpecialOrder NOT Like 'Transfer to table%' Or SpecialOrder IS NULL)  and OrderDate >= @StartTime and OrderDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon("orderh") + GetMerSqlCon("orderi");
            query = string.Format(query, GetDefaultSplitTableName("orderh"), GetDefaultSplitTableName("orderi"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportVoid>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取Wastage Amount
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        public decimal GetWastageAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {
            return 0;
        }

        /// <summary>
        /// 获取账单数量
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public int GetTotalBillCount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Counts the headers whose OrderDate falls in the window, after the optional filters
            // and the GetMerSqlCon fragment.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Count(*),0) From {0} orderh Where OrderDate >= @StartTime and OrderDate<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and orderh.OpName=@OpName";
            }
            query += GetMerSqlCon();
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<int>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取非销售开抽屉次数
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="opName">销售人员</param>
        public int GetNonSalesOpenDrawerCounter(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {
            // Counts rows in draweropenrecords whose Reasons is NULL, by OpenDateTime. Only the
            // machine filter and GetMerSqlCon narrow the count.
            var query = "Select  " + DBCompatibleHelper.FuncNameOfIsNull() + "(Count(*),0) From draweropenrecords Where Reasons Is Null  and OpenDateTime>=@StartTime and OpenDateTime<=@EndTime";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            query += GetMerSqlCon();
            using (var connection = GetDbConnection())
            {
                return connection.Query<int>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取现金声明柜子开抽屉次数
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="opName">销售人员</param>
        public int GetCashDeclarationCounter(DateTime startTime, DateTime endTime, string opName)
        {
            return 0;
        }
        #endregion
        #region 销售日志
        /// <summary>
        /// 获取销售日志
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public IEnumerable<DailyReportJournal> ListJournal(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // The first branch lists headers with PriceIncludesGST not 0, where SalesAmount is
            // Amount plus the four charges. PayState is 1 when Credit is 1, 2 when Credit is 0 and
            // PaidAmount is positive, and 0 otherwise. The operator filter here matches
            // ServicePerson, not OpName.
            var query = @"Select OrderNo, OrderDate, (Amount + ServiceCharge + OtherCharge + PackageCharge + DeliveryFee) As SalesAmount,(case when Credit=1 then 1 when Credit = 0 and PaidAmount > 0 then 2 else 0 end)PayState From {0} orderh Where (PriceIncludesGST <> 0) and (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and ServicePerson=@OpName";
            }
            query += GetMerSqlCon();
            // The second branch repeats the filters for PriceIncludesGST = 0 and adds GST to
            // SalesAmount. Both branches must keep the same column list and order for the UNION
            // ALL to line up.
            query += @" Union All Select OrderNo, OrderDate, (Amount + ServiceCharge + OtherCharge +PackageCharge + DeliveryFee + GST) As SalesAmount ,(case when Credit=1 then 1 when Credit = 0 and PaidAmount > 0 then 2 else 0 end)PayState From {0} orderh Where (PriceIncludesGST = 0) and (OrderDate>=@StartTime) and (OrderDate<=@EndTime)";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and ServicePerson=@OpName";
            }
            query += GetMerSqlCon();
            // This ORDER BY follows the last branch, so it sorts the whole union by OrderNo. The
            // single {0} is filled in both branches by one Format call.
            query += " Order By OrderNo";
            query = string.Format(query, GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportJournal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }
        }
        #endregion

        #region 当日汇总
        /// <summary>
        /// 获取预约订金
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetBookingDepositAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // Sums payments in the window with PaymentFlag 3 and no DepositID, for orders placed
            // before EndTime.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(recvacct.PaidAmount),0) As PaidAmount From {0} AS recvacct, {1} AS orderh Where (orderh.OrderNo=recvacct.OrderNo) and ((DepositID = 0) or (DepositID Is Null)) and (OrderDate<@EndTime) and (AccountDate>=@StartTime) and (AccountDate<=@EndTime) and PaymentFlag = 3";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and recvacct.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            query += GetMerSqlCon("recvacct") + GetMerSqlCon("orderh");
            query = string.Format(query, GetDefaultSplitTableName("recvacct"), GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取退款金额
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        public decimal GetTotalRefundAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName)
        {
            // The same query shape as GetBookingDepositAmount, but it sums payments with
            // PaymentFlag 2.
            var query = "Select " + DBCompatibleHelper.FuncNameOfIsNull() + "(Sum(recvacct.PaidAmount),0) As PaidAmount From {0} AS recvacct, {1} AS orderh Where (orderh.OrderNo=recvacct.OrderNo) and ((DepositID = 0) or (DepositID Is Null)) and (OrderDate<@EndTime) and (AccountDate>=@StartTime) and (AccountDate<=@EndTime) and PaymentFlag = 2";
            if (machineIDs != null && machineIDs.Count > 0)
            {
                query += " and recvacct.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                query += " and BillKind=" + billKind.Value.ToString();
            if (!string.IsNullOrWhiteSpace(opName))
            {
                query += " and recvacct.OpName=@OpName";
            }
            query += GetMerSqlCon("recvacct") + GetMerSqlCon("orderh");
            query = string.Format(query, GetDefaultSplitTableName("recvacct"), GetDefaultSplitTableName("orderh"));
            using (var connection = GetDbConnection())
            {
                return connection.Query<decimal>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取未执行的预购单
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        public DailyReportPreOrderStatistics GetPreOrderNotFulfilledToday(DateTime startTime, DateTime endTime)
        {
            // Counts orders placed in the window whose DueTime lies after EndTime, with Credit 1
            // and a nonzero Amount, and sums their PaidAmount. No machine, bill-kind, operator or
            // GetMerSqlCon filter applies, and the table is named OrderH directly.
            var sql = "Select COUNT(*) As Qty, Sum(PaidAmount) As Amount From  OrderH WHERE OrderDate >= @StartTime and OrderDate <= @EndTime AND DueTime IS NOT NULL and DueTime > @EndTime AND Credit = 1 AND Amount != 0";
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportPreOrderStatistics>(sql, new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取预购日期为当日且已执行的预购单
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        public DailyReportPreOrderStatistics GetPreOrderFulfilledToday(DateTime startTime, DateTime endTime)
        {
            // The mirror of the query above: it takes orders placed outside the window whose
            // DueTime falls inside it, with the same Credit and Amount tests. Amount in the result
            // is the summed PaidAmount; it is NULL when no order matches, while Qty is 0.
            var sql = "Select COUNT(*) As Qty, Sum(PaidAmount) As Amount From  OrderH WHERE (OrderDate < @StartTime OR OrderDate > @EndTime) AND DueTime IS NOT NULL and DueTime >= @StartTime and DueTime <= @EndTime AND Credit = 1 AND Amount != 0";
            using (var connection = GetDbConnection())
            {
                return connection.Query<DailyReportPreOrderStatistics>(sql, new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
            }
        }
        #endregion

        #region 今日汇总
        /// <summary>
        /// 赠品查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public IEnumerable<DailyReportGift> OpenGiftQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // This is the same SQL Server index hint, placed after OrderI through {1} in both
            // queries below.
            var forceIndexTag = "";
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                forceIndexTag = " WITH (INDEX(idx_odi_o_ic)) ";
            }
            var strStartTime = startTime.ToString("yyyy-MM-dd HH:mm:ss");
            var strEndTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The first query sums Qty per ItemCode over gift lines (giftFlag = 1) of matching
            // orders and adds Description1 from MenuItem. The inner join drops any item code that
            // has no MenuItem row.
            var query = @"select a.ItemCode,a.TotalQty,m.Description1 as ItemDescription
from 
(select ItemCode, sum(OrderI.Qty) as TotalQty FROM OrderI {1} 
INNER JOIN  orderh ON orderh.OrderNo=orderi.OrderNo
WHERE 1=1 {0} and giftFlag = 1
GROUP BY ItemCode) a
INNER JOIN MenuItem m on a.ItemCode = m.ItemCode
;
";

            var sqlStrCon = "";
            // The date bounds are inlined to whole seconds, as in OpenCategoryQuery. There is no
            // zero-price filter here, since gift lines are selected by flag.
            sqlStrCon += $"orderh.OrderNo = orderi.OrderNo and OrderDate >= '{strStartTime}' and OrderDate <= '{strEndTime}'";

            if (machineIDs != null && machineIDs.Count() > 0)
            {
                sqlStrCon += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                sqlStrCon += $" and BillKind={billKind.Value.ToString()}";
            if (!string.IsNullOrWhiteSpace(opName))
            {
                sqlStrCon += " and orderh.OpName=@OpName";
            }
            if (!string.IsNullOrEmpty(sqlStrCon))
                sqlStrCon = " and " + sqlStrCon;
            // {0} takes the shared filter and {1} the index hint. The same sqlStrCon is reused for
            // the second query, so both queries see the same orders.
            query = string.Format(query, sqlStrCon, forceIndexTag);
            IEnumerable<DailyReportGift> items = null;
            using (var connection = GetDbConnection())
            {
                items = connection.Query<DailyReportGift>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }


            // The second query counts distinct orders per gift item. The inner GROUP BY collapses
            // repeated lines of one item in one order before the outer count(*).
            query = @"
SELECT a.ItemCode,count(*) as TotalOrders FROM (
select ItemCode,orderi.OrderNo FROM OrderI {1}
inner join orderh
on orderi.OrderNo = OrderH.OrderNo 
WHERE 1=1 {0} and giftFlag = 1
GROUP BY ItemCode,orderi.OrderNo
) a GROUP BY ItemCode
;
";
            query = string.Format(query, sqlStrCon, forceIndexTag);
            IEnumerable<DailyReportGift> orders = null;
            using (var connection = GetDbConnection())
            {
                orders = connection.Query<DailyReportGift>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }
            // Each item takes TotalOrders from the matching count row. The buffered items list
            // holds the changed objects, so the returned sequence carries the counts. Items with
            // no match keep whatever TotalOrders the mapping left.
            foreach (var item in items)
            {
                var order = orders.FirstOrDefault(x => x.ItemCode == item.ItemCode);
                if (order != null)
                    item.TotalOrders = order.TotalOrders;
            }
            return items;
        }
        #endregion

        #region 折扣当日报告
        /// <summary>
        /// 折扣查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public IEnumerable<DailyReportDiscount> OpenDiscountListQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {

            // The zero-price flag is accepted but plays no part in this query.
            var strStartTime = startTime.ToString("yyyy-MM-dd HH:mm:ss");
            var strEndTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The first branch handles orders whose DiscountKind isn't 1, summing VoucherDiscount
            // plus DollarDiscount per header PresetDiscountCode and counting orders. The second
            // handles DiscountKind 1 at line level, summing Discount×Price/100 per line code with
            // distinct order counts (Discount 10 on Price 25 gives 2.5). A code used in both ways
            // appears twice, and a code missing from DiscountSchema gets a NULL Name.
            var query = @"select PresetDiscountCode as Code,DiscountAmount,OrderCount,ds.SchemaName as Name
FROM (
select PresetDiscountCode, sum(VoucherDiscount + DollarDiscount) as DiscountAmount,
count(*) as OrderCount
from OrderH
where PresetDiscountCode is not null and PresetDiscountCode != '' and DiscountKind !=1 {0}
GROUP BY PresetDiscountCode
) a LEFT JOIN DiscountSchema ds 
on a.PresetDiscountCode = ds.SchemaCode 

union all

select PresetDiscountCode as Code,DiscountAmount,OrderCount,ds.SchemaName as Name
FROM (
select i.PresetDiscountCode, sum(i.Discount*i.Price/100) as DiscountAmount, 
count(distinct i.OrderNo) as OrderCount
from OrderH orderh inner join OrderI i on orderh.OrderNo = i.OrderNo
where i.PresetDiscountCode is not null {0}
and orderh.DiscountKind=1
and i.PresetDiscountCode != ''
group by i.PresetDiscountCode
) a LEFT JOIN DiscountSchema ds 
on a.PresetDiscountCode = ds.SchemaCode 
;

";
            var sqlStrCon = "";
            // This filter fills {0} in both branches. It always starts with the date clause, so it
            // always gets the leading " and ".
            sqlStrCon += $"OrderDate >= '{strStartTime}' and OrderDate <= '{strEndTime}'";

            if (machineIDs != null && machineIDs.Count() > 0)
            {
                sqlStrCon += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                sqlStrCon += $" and BillKind={billKind.Value.ToString()}";
            if (!string.IsNullOrWhiteSpace(opName))
            {
                sqlStrCon += " and orderh.OpName=@OpName";
            }
            if (!string.IsNullOrEmpty(sqlStrCon))
                sqlStrCon = " and " + sqlStrCon;
            query = string.Format(query, sqlStrCon);
            IEnumerable<DailyReportDiscount> list = null;
            using (var connection = GetDbConnection())
            {
                list = connection.Query<DailyReportDiscount>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }
            return list;
        }
        #endregion

        #region 菜品统计当日报告
        /// <summary>
        /// 赠送菜品查询
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        /// <param name="billKind">销售类型</param>
        /// <param name="opName">销售人员</param>
        /// <param name="includePriceZeroItem">flase-0价格不导出 true-0价格导出</param>
        public IEnumerable<DailyReportMenuItem> OpenMenuItemListQuery(DateTime startTime, DateTime endTime, IList<string> machineIDs, int? billKind, string opName, bool includePriceZeroItem)
        {
            // The same SQL Server index hint, placed after the OrderI alias through {1}.
            var forceIndexTag = "";
            if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
            {
                forceIndexTag = " WITH (INDEX(idx_odi_o_ic)) ";
            }
            var strStartTime = startTime.ToString("yyyy-MM-dd HH:mm:ss");
            var strEndTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");
            // Sums Qty and counts distinct orders per ItemCode over lines with GiftFlag = 1.
            // Unlike OpenGiftQuery, MenuItem is left-joined here, so an item with no menu row
            // still appears with a NULL ItemName.
            var query = @"select a.ItemCode,a.Qty,a.OrderCount,m.Description1 as ItemName from (
SELECT i.ItemCode, 
sum(i.Qty) as Qty,count(DISTINCT i.OrderNo) as OrderCount 
from OrderI i {1} 
INNER JOIN OrderH orderh  on i.OrderNo = orderh.OrderNo
where  i.GiftFlag = 1  {0} 
GROUP BY i.ItemCode) a 
LEFT JOIN MenuItem m on a.ItemCode = m.ItemCode
";

            var sqlStrCon = "";
            sqlStrCon += $"OrderDate >= '{strStartTime}' and OrderDate <= '{strEndTime}'";

            if (machineIDs != null && machineIDs.Count() > 0)
            {
                sqlStrCon += " and orderh.MachineID IN @MachineIDs";
            }
            if (billKind != null)
                sqlStrCon += $" and BillKind={billKind.Value.ToString()}";
            if (!string.IsNullOrWhiteSpace(opName))
            {
                sqlStrCon += " and orderh.OpName=@OpName";
            }
            if (!string.IsNullOrEmpty(sqlStrCon))
                sqlStrCon = " and " + sqlStrCon;
            // {0} takes the filter, which always begins with the date clause, and {1} the hint.
            query = string.Format(query, sqlStrCon, forceIndexTag);
            IEnumerable<DailyReportMenuItem> list = null;
            using (var connection = GetDbConnection())
            {
                list = connection.Query<DailyReportMenuItem>(query, new { StartTime = startTime, EndTime = endTime, MachineIDs = machineIDs, OpName = opName });
            }
            return list;
        }
        #endregion

        #region 日结概览当日报告
        /// <summary>
        /// 获取On Account 转账金额
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        public decimal GetOnAccountSalesAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs,string opName)
        {

            // Sums PaidAmount of RecvAcct rows whose Payby is ON ACCOUNT by AccountDate. Only the
            // window filters this query.
            var query = $"SELECT sum(PaidAmount) FROM RecvAcct WHERE AccountDate>= @StartTime and AccountDate<= @EndTime and Payby = 'ON ACCOUNT';";

            using (var connection = GetDbConnection())
            {
                // The sum is read as a nullable decimal because SUM over no rows gives NULL; that
                // case is returned as zero.
                var result = connection.Query<decimal?>(query, new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
                if(result == null)
                    return decimal.Zero;
                return result.Value;
            }
        }

        /// <summary>
        /// 获取OnAccount 已付金额
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        public decimal GetOnAccountPayAmount(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {
            // Sums PaidAmount from AccountPayRecv by AccountDate, reading NULL as zero in the same
            // way.
            var query = $"SELECT sum(PaidAmount) FROM AccountPayRecv WHERE AccountDate>= @StartTime and AccountDate<= @EndTime ";

            using (var connection = GetDbConnection())
            {
                var result = connection.Query<decimal?>(query, new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
                if (result == null)
                    return decimal.Zero;
                return result.Value;
            }
        }

        /// <summary>
        /// 获取AccountPay 的附加费
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="machineIDs">机器IDs</param>
        public decimal getAccountPaySurcharge(DateTime startTime, DateTime endTime, IList<string> machineIDs, string opName)
        {
            // Sums Surcharge from AccountPayOrder rows with Status 2 whose OrderDate falls in the
            // window. An empty result becomes zero.
            var query = $"SELECT sum(Surcharge) FROM AccountPayOrder WHERE Status=2 and OrderDate>= @StartTime and OrderDate<= @EndTime ";

            using (var connection = GetDbConnection())
            {
                var result = connection.Query<decimal?>(query, new { StartTime = startTime, EndTime = endTime }).FirstOrDefault();
                if (result == null)
                    return decimal.Zero;
                return result.Value;
            }
        }

        #endregion
    }
}
