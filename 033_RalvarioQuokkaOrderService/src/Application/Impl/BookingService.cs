/*
 * Serves booking queries and updates by forwarding booking kind, time range, booking number,
 * third-party id or a sample Booking to the repository from the generic base service. Booking
 * numbers come from a separately injected sequence repository, so GetNextBookNo is the one method
 * that does not use GetRepository. The two ListBookingByTime overloads differ in whether a kind is
 * supplied and whether the end time may be null.
 */
using System;
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Common;
using Ralvario.Infrastructure.Platform.Service.Sequence;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    /// <summary>
    /// 预订服务的实现类
    /// </summary> 
    public class BookingService : Ralvario.Infrastructure.Common.DDD.BaseService<Booking, IBookingRepository>, IBookingService
    {

        /// <summary>
        /// Ninject injects this property, and only GetNextBookNo uses it. That call throws if the
        /// property was never set.
        /// </summary>
        [Inject]
        public ISequenceRepository SequenceRepository
        {
            get;
            set;
        }
        /// <summary>
        /// 根据预订类型和时间段取预订台位
        /// </summary>
        /// <param name="bookingKind"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public IEnumerable<BookingTableSet> ListBookingTableSets(int bookingKind, DateTime startTime, DateTime endTime)
        {
            // Returns BookingTableSet rows rather than Booking entities; the kind and both bounds
            // are passed unchanged.
            return GetRepository().ListBookingTableSets(bookingKind, startTime, endTime);
        }
        /// <summary>
        /// 根据预订类型和时间段取预订
        /// </summary>
        /// <param name="bookingKind"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public IEnumerable<Booking> ListBookingByTime(int bookingKind, DateTime startTime, DateTime endTime)
        {
            return GetRepository().ListBookingByTime(bookingKind, startTime, endTime);
        }

        /// <summary>
        /// 自动扫描预订信息，更新预订短信。
        /// </summary>
        public void UpdateBookingMessage(string bookingNo)
        {
            // Only the booking number is forwarded; any scanning of bookings happens outside this
            // method.
            GetRepository().UpdateBookingMessage(bookingNo);
        }

        /// <summary>
        /// 根据预订编号获取预订消息
        /// </summary>
        /// <param name="bookNo"></param>
        /// <returns></returns>
        public Booking GetBookingTableByBookNo(string bookNo)
        {
            return GetRepository().GetBookingTableByBookNo(bookNo);
        }

        /// <summary>
        /// 根据第三方编号获取预订消息
        /// </summary>
        /// <param name="thridId"></param>
        /// <returns></returns>
        public Booking GetBookingTableByThirdId(string thridId)
        {
            return GetRepository().GetBookingTableByThirdId(thridId);
        }

        /// <summary>
        /// 根据参数获取预订消息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public Booking GetBookingTableByParam(Booking param)
        {
            return GetRepository().GetBookingTableByParam(param);
        }
        /// <summary>
        /// Hands the whole Booking to RemoveById and returns its boolean result; the repository
        /// decides which field acts as the key.
        /// </summary>
        public bool DeletBookingByPid(Booking booking)
        {
            return GetRepository().RemoveById(booking);
        }

        /// <summary>
        /// This overload takes no booking kind and passes the nullable end time through as is.
        /// </summary>
        public IEnumerable<Booking> ListBookingByTime(DateTime startTime, DateTime? endTime)
        {
            return GetRepository().ListBookingByTime(startTime, endTime);
        }

        /// <summary>
        /// 读取预定号（不可设置标签列）
        /// </summary>
        /// <returns></returns>
        public string GetNextBookNo()
        {
            // Asks for the next yearly sequence named BOOKING for the current deploy type. The
            // arguments 6 and 1 are passed as given, and the sequence repository interprets them.
            return SequenceRepository.GetNextYearSequence(QuokkaStaticConfig.DeployType, "BOOKING", 6, 1);
        }
    }
}
