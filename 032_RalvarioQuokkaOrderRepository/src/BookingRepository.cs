/*
 * Queries and updates table bookings. Reads build SQL from a template, append the base
 * repository's GetMerSqlCon fragment to the WHERE clause, and bind values as named Dapper
 * parameters. The two windowed queries read booktable by name and skip rows whose Arrived is 0
 * only. UpdateBookingMessage sets Arrived to 1, which drops that booking from those windowed
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Repository;

public class BookingRepository : BaseRepository<Booking>, IBookingRepository
{
    public override string[] ListColumns()
    {
        var columns = new[]
        {
            "Kind", "RecordDate", "CustomerName", "Company", "Telephone", "Fax", "Mobile",
            "Address", "Persons", "TableNo", "BookingDate", "Notes", "BookingNo", "VIPNo",
            "Arrived", "OpName", "ExpireTime", "MemberID", "Prepaid", "ThirdBusId", "OrderNo", "Credit"
        };
        return columns;
    }

    public IEnumerable<BookingTableSet> ListBookingTableSets(int bookingKind, DateTime startTime, DateTime endTime)
    {
        // StartDate and EndDate become midnight of their days, while EndTime keeps its clock time
        // for the second branch of the filter.
        var startDate = startTime.Date;
        var endDate = endTime.Date;


        // A row matches in one of two cases. In the first, it starts on or after the start day,
        // expires before midnight of the end day, and has the requested Kind or Kind 3. In the
        // second, it starts on or after the end day and expires before endTime, of any kind.
        // Example: with endTime at 18:00 on day D, a 12:00–13:00 booking on D matches the second
        // case, while a 12:00–19:00 booking matches neither. Grouping yields one row per distinct
        // table, start and expiry.
        const string sqlStr =
            @"Select TableNo, BookingDate, ExpireTime From booktable 
                 Where Arrived = 0 and 
                ((BookingDate>=@StartDate and ExpireTime < @EndDate and (Kind=@Kind or Kind=3)) or (BookingDate >=@EndDate and ExpireTime < @EndTime)) {0}
                 Group By TableNo, BookingDate, ExpireTime 
                 Order By TableNo";
        var queryStr = string.Format(sqlStr, GetMerSqlCon());
        var param = new
        {
            StartDate = startDate, EndDate = endDate, EndTime = endTime,
            Kind = bookingKind
        };
        using var conn = GetDbConnection();
        return conn.Query<BookingTableSet>(queryStr, param);
    }

    public IEnumerable<Booking> ListBookingByTime(int bookingKind, DateTime startTime, DateTime endTime)
    {
        var startDate = startTime.Date;
        var endDate = endTime.Date;


        // This uses the same window, Kind and Arrived filters as ListBookingTableSets but returns
        // full rows without grouping, so a table can appear several times.
        const string sqlStr =
            @"Select {0} From booktable 
                 Where Arrived = 0 and 
                ((BookingDate>=@StartDate and ExpireTime < @EndDate and (Kind=@Kind or Kind=3)) or (BookingDate >=@EndDate and ExpireTime < @EndTime)) {1}
                 Order By TableNo";
        var queryStr = string.Format(sqlStr, GetColumns(), GetMerSqlCon());
        var param = new
        {
            StartDate = startDate, EndDate = endDate, EndTime = endTime,
            Kind = bookingKind
        };
        using var conn = GetDbConnection();
        return conn.Query<Booking>(queryStr, param);
    }

    public IEnumerable<Booking> ListBookingByTime(DateTime startTime, DateTime? endTime)
    {
        using var conn = GetDbConnection();
        // With endTime null no upper bound applies, and the null EndTime parameter is bound but
        // unused. Unlike the other overload, this one includes arrived bookings of any kind.
        var where = "";
        if (endTime != null)
        {
            where += " and   ExpireTime <= @EndTime";
        }

        var querySql = string.Format("Select {0} from {1}  Where BookingDate>=@StartTime {2} {3}", GetColumns(), GetTableName(), where, GetMerSqlCon());

        var param = new { StartTime = startTime, EndTime = endTime };

        return conn.Query<Booking>(querySql, param);
    }
    
    public void UpdateBookingMessage(string bookingNo)
    {
        // Passes bookingNo as the id to UpdatePartialById and writes only the Arrived column, set
        // to 1.
        base.UpdatePartialById(bookingNo, new[] { "Arrived" }, new { Arrived = 1 }, null);
    }

    public Booking GetBookingTableByBookNo(string bookNo)
    {
        const string sql = "select {0} from {1}  Where BookingNo=@BookingNo {2}";
        var querySql = string.Format(sql, GetColumns(), GetTableName(), GetMerSqlCon());
        var param = new { BookingNo = bookNo };
        using var conn = GetDbConnection();
        // Returns null when no booking has that number, or the first row returned when several do.
        return conn.Query<Booking>(querySql, param).FirstOrDefault();
    }

    public Booking GetBookingTableByThirdId(string thirdId)
    {
        const string sql = "select {0} from {1}  Where ThirdBusId=@ThirdBusId {2}";
        var querySql = string.Format(sql, GetColumns(), GetTableName(), GetMerSqlCon());
        var param = new { ThirdBusId = thirdId };
        using var conn = GetDbConnection();
        return conn.Query<Booking>(querySql, param).FirstOrDefault();
    }

    public Booking GetBookingTableByParam(Booking param)
    {
        // All seven fields must match exactly. A null field binds as SQL NULL, which equals no
        // row, so the result is then null.
        const string sql =
            "select {0} from {1}  Where " +
            " CustomerName=@CustomerName and " +
            " Telephone=@Telephone and " +
            "  Persons=@Persons and " +
            "Kind=@Kind and " +
            " TableNo=@TableNo and " +
            " BookingDate=@BookingDate and " +
            "ExpireTime=@ExpireTime {2}";
        var querySql = string.Format(sql, GetColumns(), GetTableName(), GetMerSqlCon());
        var queryParam = new
        {
            CustomerName = param.CustomerName,
            Telephone = param.Telephone,
            Persons = param.Persons,
            Kind = param.Kind,
            TableNo = param.TableNo,
            BookingDate = param.BookingDate,
            ExpireTime = param.ExpireTime
        };

        using var conn = GetDbConnection();
        return conn.Query<Booking>(querySql, queryParam).FirstOrDefault();
    }
}
