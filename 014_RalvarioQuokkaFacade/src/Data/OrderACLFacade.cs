/*
 * Gives read-only views of today's table-service orders and bookings. The views are bounded by a
 * business-day start worked out from the branch opening and closing times in the cached profile.
 * Each listing method repeats that calculation. The booking queries widen it to a window from
 * midnight of that day to 06:00 the next day. ListBooking also matches bookings against orders: it
 * joins the booking numbers into one comma-separated string, asks the order service which of them
 * already have orders, and drops those bookings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Service;
using Ralvario.Quokka.Order.Service.Domain.Enums;

namespace Ralvario.Quokka.Facade.Data
{
    public class OrderACLFacade
    {
        [Inject]
        public IOrderService OrderService { get; set; }
        
        [Inject]
        public IBookingService BookingService { get; set; }
        
        [Inject]
        public IProfileService ProfileService { get; set; }

        public IEnumerable<TableOrderDTO> ListTableOrders()
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime BRANCH_Btime = profile.BranchInfo.BeginTime;
            DateTime BRANCH_Etime = profile.BranchInfo.EndTime;
            DateTime begintime = BusinessTimeRule.GetTodayOrderBeiginTime(BRANCH_Btime, BRANCH_Etime);
            // The service's unpaid orders are filtered again so that any with PaymentStatus Paid
            // are left out before they are mapped to DTOs.
            return EntityUtils.MapperList<OrderHead, TableOrderDTO>(OrderService.ListAllNotPaidOrders(begintime, BillKindEnum.TableService).Where(x => x.PaymentStatus != OrderPaymentStatusEnum.Paid));
        }

        /// <summary>
        /// Runs the same query and filter as ListTableOrders but returns the OrderHead entities
        /// without mapping them.
        /// </summary>
        public IEnumerable<OrderHead> ListUnpaidTableOrders()
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime BRANCH_Btime = profile.BranchInfo.BeginTime;
            DateTime BRANCH_Etime = profile.BranchInfo.EndTime;
            DateTime begintime = BusinessTimeRule.GetTodayOrderBeiginTime(BRANCH_Btime, BRANCH_Etime);
            return OrderService.ListAllNotPaidOrders(begintime, BillKindEnum.TableService).Where(x => x.PaymentStatus != OrderPaymentStatusEnum.Paid);
        }

        public IEnumerable<BookingTableSetDTO> ListBookingTableSets(int bookingKind)
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime BRANCH_Btime = profile.BranchInfo.BeginTime;
            DateTime BRANCH_Etime = profile.BranchInfo.EndTime;
            DateTime begintime = BusinessTimeRule.GetTodayOrderBeiginTime(BRANCH_Btime, BRANCH_Etime);
            DateTime starttime = begintime.Date;
            // For example, a start at 10:30 on day D gives a window from D 00:00 to D+1 06:00.
            DateTime endtime = begintime.Date.AddDays(1).AddHours(6);

            return EntityUtils.MapperList<BookingTableSet, BookingTableSetDTO>(BookingService.ListBookingTableSets(bookingKind, starttime, endtime));
        }

        public IEnumerable<Booking> ListBooking(int kind, string tableNo)
        {
            var profile = ProfileService.GetProfileRootCache();
            DateTime BRANCH_Btime = profile.BranchInfo.BeginTime;
            DateTime BRANCH_Etime = profile.BranchInfo.EndTime;
            DateTime begintime = BusinessTimeRule.GetTodayOrderBeiginTime(BRANCH_Btime, BRANCH_Etime);
            DateTime starttime = begintime.Date;
            DateTime endtime = begintime.Date.AddDays(1).AddHours(6);

            var booklist = BookingService.ListBookingByTime(kind, starttime, endtime);

            // The early return keeps getBookNos from being called with no bookings, where the
            // Substring length would be negative.
            if (booklist.Count() == 0) return booklist;

            var bookLsit = booklist.ToList();

            var bookNos = getBookNos(bookLsit);

            var isExistsBookNo = ListOrderHByBookingNos(bookNos);

            // TableNo can name several tables separated by commas. A booking is kept when one of
            // them exactly equals tableNo and its number has no order.
            var result = booklist.Where(x => !isExistsBookNo.Contains(x.BookingNo) && x.TableNo.Split(',').Any(y => y == tableNo));

            return result;
        }

        public string getBookNos(List<Booking> bookings)
        {
            string bookNo = "";

            foreach (var n in bookings)
            {
                bookNo += n.BookingNo + ",";
            }

            // Removes the trailing comma, so bookings A and B give "A,B".
            return bookNo.Substring(0, bookNo.Length - 1);
        }

        /// <summary>
        /// Collects only the BookingNo of each order the service finds for the comma-separated
        /// numbers, keeping any duplicates.
        /// </summary>
        public List<string> ListOrderHByBookingNos(string bookingNos)
        {
            List<string> list = new();

            foreach (var x in OrderService.ListOrderHByBookingNos(bookingNos).ToList())
            {
                list.Add(x.BookingNo);
            }

            return list;
        }
    }
}
