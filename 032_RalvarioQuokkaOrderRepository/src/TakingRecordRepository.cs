/*
 * Reads stored taking records and builds new takings totals from order and payment tables through
 * Dapper. listTakingRecords and GetLastTakingRecord query stored records. GetTakingFromBuz and
 * GetTakingSalesFromBuz instead aggregate RecvAcct, Payment and OrderH rows over a half-open time
 * range and return unsaved TakingRecord objects. The first of these carries per-payment details,
 * and the second carries sales counts and totals. Each method opens its own connection and
 * disposes it before returning.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Utilities;
using System.Linq.Expressions;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Order.Repository;
public class TakingRecordRepository : BaseRepository<TakingRecord>, ITakingRecordRepository
{
    public override string[] ListColumns()
    {
        return new List<string>()
        {
               "BatchID",
               "StartTime",
               "EndTime",
               "TotalCountedAmount",
               "TotalRecordedAmount",
               "NumberOfSales",
               "RefundNumber",
               "RefundItemNumber",
               "ItemAmount",
               "RefundAmount",
               "DiscountAmount",
               "SalesAmount",
               "SalesAverage",
               "Gst",
               "CreateAt",
               "CreateBy",
               "MachineID",
        }.ToArray();
    }

    public List<TakingRecord> listTakingRecords(TakingRecordQC qc)
    {
        // Starting with 1=1 lets each optional filter be appended as " AND ..." without tracking
        // whether it is the first condition.
        var where = " 1=1 ";

        // Both time filters test EndTime, so a record is returned when it ended inside the range,
        // whatever its StartTime.
        if (qc.StartTime != null)
        {
            where += " AND EndTime>=@StartTime";
        }

        if (qc.EndTime != null)
        {
            where += " AND EndTime<=@EndTime";
        }

        // A null, empty or whitespace-only name or machine ID adds no filter, rather than matching
        // blank values.
        if (!string.IsNullOrWhiteSpace(qc.StaffName))
        {
            where += " AND CreateBy = @StaffName";
        }

        if (!string.IsNullOrWhiteSpace(qc.MachineID))
        {
            where += " AND MachineID = @MachineID";
        }

        using var connection = GetDbConnection();
        // qc itself is the parameter object, so @StartTime, @EndTime, @StaffName and @MachineID
        // bind to its same-named properties; the newest EndTime comes first.
        return connection.Query<TakingRecord>($"SELECT {GetColumns()} FROM {GetTableName()} WHERE {where} {GetMerSqlCon()} order by EndTime desc ", qc).AsList();
    }

    public TakingRecord GetLastTakingRecord(DateTime deadLine)
    {
        using var connection = GetDbConnection();
        // SQL Server has no LIMIT clause, so it gets TOP 1, and any other configured database type
        // gets LIMIT 1. Either way the result is the latest record ending at or before deadLine,
        // or null when none does.
        if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
        {
            return connection.QueryFirstOrDefault<TakingRecord>($"SELECT TOP 1 {GetColumns()} FROM {GetTableName()} WHERE  EndTime<=@DeadLine {GetMerSqlCon()} ORDER BY EndTime DESC", new { DeadLine = deadLine });
        }
        else
        {
            return connection.QueryFirstOrDefault<TakingRecord>($"SELECT {GetColumns()} FROM {GetTableName()} WHERE EndTime<=@DeadLine {GetMerSqlCon()} ORDER BY EndTime DESC LIMIT 1", new { DeadLine = deadLine });
        }

    }

    public TakingRecord GetTakingFromBuz(DateTime startTime, DateTime endTime)
    {
        using (var connection = GetDbConnection())
        {
            // Each payment name other than ROUNDING becomes one detail row, whether or not it had
            // any activity in the range.
            var listOfPayment = connection.Query<string>(@"
                        SELECT Payment FROM Payment where Payment !='ROUNDING';
                        ; ", new { StartTime = startTime, EndTime = endTime });
            // With no payment names the result is an empty detail list, and CreateAt is left
            // unset.
            if (listOfPayment == null || listOfPayment.Count() == 0)
            {
                return new TakingRecord() { Details = new List<TakingDetail>() };
            }
            // ONLINE is added when it is absent, so it always gets a detail row.
            if (!listOfPayment.Any(x => x == "ONLINE"))
            {
                listOfPayment = listOfPayment.Append("ONLINE");
            }
            // All three queries use a half-open range, AccountDate >= startTime and < endTime, so
            // a row exactly at endTime belongs to the next period. Recorded amounts sum flags 0, 1
            // and 2, payment counts use flag 0 only, and refunds use flag 2.
            var sumData = connection.Query<TakingDetail>(@"select Payby,sum(PaidAmount) as RecordedAmount 
                                        FROM RecvAcct WHERE AccountDate >=@StartTime and AccountDate<@EndTime and  PaymentFlag in (0,1,2) and Payby !='ROUNDING'
                                        GROUP BY Payby;", new { StartTime = startTime, EndTime = endTime });

            var countData = connection.Query<TakingDetail>(@"select Payby,count(*) as PaymentCount 
                                        FROM RecvAcct WHERE AccountDate >=@StartTime and AccountDate<@EndTime and  PaymentFlag in (0) and Payby !='ROUNDING'
                                        GROUP BY Payby;", new { StartTime = startTime, EndTime = endTime });
            var refundData = connection.Query<TakingDetail>(@"select Payby,sum(PaidAmount) as RefundAmount, count(*) as RefundCount 
                                        FROM RecvAcct WHERE AccountDate >=@StartTime and AccountDate<@EndTime and PaymentFlag in (2) and Payby !='ROUNDING'
                                        GROUP BY Payby;", new { StartTime = startTime, EndTime = endTime });
            var takingDetailList = new List<TakingDetail>();
            foreach (var payByItem in listOfPayment)
            {
                var takingDetailItem = new TakingDetail();
                takingDetailItem.PayBy = payByItem;
                takingDetailList.Add(takingDetailItem);
            }

            // Groups are merged by exact PayBy match. A group whose Payby is not in the payment
            // list is dropped, and if a name appears twice only its first detail row is filled.
            foreach (var sumItem in sumData)
            {
                var takingDetailItem = takingDetailList.Where(x => x.PayBy == sumItem.PayBy).FirstOrDefault();
                if (takingDetailItem != null)
                {
                    takingDetailItem.RecordedAmount = Math.Round(sumItem.RecordedAmount, 2);
                }
            }
            foreach (var countItem in countData)
            {
                var takingDetailItem = takingDetailList.Where(x => x.PayBy == countItem.PayBy).FirstOrDefault();
                if (takingDetailItem != null)
                {
                    takingDetailItem.PaymentCount = countItem.PaymentCount;
                }
            }
            foreach (var refundItem in refundData)
            {
                var takingDetailItem = takingDetailList.Where(x => x.PayBy == refundItem.PayBy).FirstOrDefault();
                if (takingDetailItem != null)
                {
                    // Rounding happens before Math.Abs, so a refund total of -12.346 becomes
                    // -12.35 and is stored as 12.35.
                    takingDetailItem.RefundAmount = Math.Abs(Math.Round(refundItem.RefundAmount, 2));
                    takingDetailItem.RefundCount = refundItem.RefundCount;
                }
            }
            // Only Details and CreateAt are set here; the record's total fields keep their
            // defaults.
            var putTakingRecordInfo = new TakingRecord()
            {
                Details = takingDetailList,
                CreateAt = DateUtils.NowTime
            };

            return putTakingRecordInfo;
        }
    }

    public TakingRecord GetTakingSalesFromBuz(DateTime startTime, DateTime endTime)
    {
        using (var connection = GetDbConnection())
        {
            // Counts distinct orders, so an order paid with two methods counts once. Refunds count
            // orders with flag 2 and, unlike sales, keep ROUNDING rows.
            var numberOfSales = connection.QueryFirstOrDefault<int>(@"
                        select count(DISTINCT OrderNo)
                        FROM RecvAcct 
                        WHERE AccountDate >=@StartTime and AccountDate<@EndTime 
                        AND PaymentFlag in (0) and Payby !='ROUNDING'
                        ; ", new { StartTime = startTime, EndTime = endTime });

            var refundNumber = connection.QueryFirstOrDefault<int>(@"
                        select count(DISTINCT OrderNo)
                        FROM RecvAcct 
                        WHERE AccountDate >=@StartTime and AccountDate<@EndTime 
                        AND PaymentFlag in (2)
                        ; ", new { StartTime = startTime, EndTime = endTime });

            // SUM over no matching rows yields NULL, hence the nullable types and
            // GetValueOrDefault(0) below. The three OrderH sums cover orders that have any flag 0
            // payment in the range.
            var discountAmount = connection.QueryFirstOrDefault<decimal?>(@"
                        select SUM(h.DollarDiscount +h.VoucherAmount + h.VoucherDiscount)
                        FROM OrderH h
                        WHERE h.OrderNo in (
	                        SELECT DISTINCT OrderNo FROM RecvAcct r  
                            WHERE r.AccountDate >=@StartTime and r.AccountDate<@EndTime 
                            AND r.PaymentFlag in (0)
                            ); ", new { StartTime = startTime, EndTime = endTime });

            // An order with zero persons and zero kids counts as one person, while an order with 2
            // persons and 1 kid adds 3.
            var persons = connection.QueryFirstOrDefault<int?>(@"
                        SELECT sum(CASE WHEN (h.Persons+h.Kids) = 0 THEN 1 ELSE (h.Persons+h.Kids) END) FROM OrderH h
                        WHERE h.OrderNo in (
	                        SELECT DISTINCT OrderNo FROM RecvAcct  r 
                            WHERE r.AccountDate >=@StartTime and r.AccountDate<@EndTime 
                            AND r.PaymentFlag in (0)
                            ); ", new { StartTime = startTime, EndTime = endTime });

            var gst = connection.QueryFirstOrDefault<decimal?>(@"
                        SELECT SUM(h.gst) FROM OrderH h
                        WHERE h.OrderNo in (
	                        SELECT DISTINCT OrderNo FROM RecvAcct  r 
                            WHERE r.AccountDate >=@StartTime and r.AccountDate<@EndTime 
                            AND r.PaymentFlag in (0)
                            ); ", new { StartTime = startTime, EndTime = endTime });

            // Fields not set here, such as the amount totals, keep their defaults.
            return new TakingRecord()
            {
                NumberOfSales = numberOfSales,
                RefundNumber = refundNumber,
                DiscountAmount = discountAmount.GetValueOrDefault(0),
                Persons = persons.GetValueOrDefault(0),
                Gst = gst.GetValueOrDefault(0)
            };
        }
    }

}
