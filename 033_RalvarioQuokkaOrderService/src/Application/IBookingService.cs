/*
 * Declares the Booking service contract on top of IBaseService. It lists bookings or
 * BookingTableSet rows in a time window, looks a booking up by book number, by ThirdId or by a
 * Booking used as a parameter, issues the next book number, and deletes through DeletBookingByPid.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface IBookingService : IBaseService<Booking>
    {
        IEnumerable<BookingTableSet> ListBookingTableSets(int bookingKind, DateTime startTime, DateTime endTime);

        IEnumerable<Booking> ListBookingByTime(int bookingKind, DateTime startTime, DateTime endTime);
        /// <summary>
        /// Unlike the overload above, this one takes no bookingKind and accepts a null endTime.
        /// </summary>
        IEnumerable<Booking> ListBookingByTime(DateTime startTime,DateTime? endTime);
        void UpdateBookingMessage(string bookingNo);
        
        Booking GetBookingTableByBookNo(string bookNo);
        Booking GetBookingTableByThirdId(string thirdId);
        
        Booking GetBookingTableByParam(Booking param);
        string GetNextBookNo();
        
        bool DeletBookingByPid(Booking booking);
    }
}
