/*
 * Booking storage with lookups by booking number, by third-party id, or by a filled-in Booking
 * used as the query. It also lists bookings, or their table sets, within a time range.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IBookingRepository : IBaseRepository<Entity.Booking>
    {
        /// <summary>
        /// bookingKind is a plain int, as in the kind-filtered ListBookingByTime overload.
        /// </summary>
        IEnumerable<BookingTableSet> ListBookingTableSets(int bookingKind, DateTime startTime, DateTime endTime);
        /// <summary>
        /// This overload takes a nullable endTime and no booking kind. The other ListBookingByTime
        /// takes an int bookingKind and a required end time.
        /// </summary>
        IEnumerable<Booking> ListBookingByTime(DateTime startTime, DateTime? endTime);

        /// <summary>
        /// 更新第三方确认状态
        /// </summary>
        /// <param name="bookingNo"></param>
        void UpdateBookingMessage(string bookingNo);

        Booking GetBookingTableByBookNo(string bookNo);

        /// <summary>
        /// 根据第三方ID换取预定信息
        /// </summary>
        /// <param name="thirdId"></param>
        /// <returns></returns>
        Booking GetBookingTableByThirdId(string thirdId);

        /// <summary>
        /// 根据时间获取所有的预定
        /// </summary>
        /// <param name="startTime"></param>
        /// <returns></returns>
        IEnumerable<Booking> ListBookingByTime(int bookingKind, DateTime startTime, DateTime endTime);

        /// <summary>
        /// 根据预定单模型获取相应的预定
        /// </summary>
        /// <param name="param">获取的字段控制，必须</param>
        /// <returns></returns>
        Booking GetBookingTableByParam(Booking param);
    }
}
