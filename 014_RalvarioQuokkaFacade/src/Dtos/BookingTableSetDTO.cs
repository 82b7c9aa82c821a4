/*
 * Carries a table number, its booking date and the booking expiry time. ExpireTime is a
 * non-nullable DateTime, so it holds default(DateTime) whenever it is not set.
 */
using System;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class BookingTableSetDTO
    {
        public string TableNo { get; set; }
        public DateTime BookingDate { get; set; }
        /// <summary>
        /// 预约到期时间,只有预定的台状态为OriginalBookedTable时返回 
        /// </summary>
        public DateTime ExpireTime { get; set; }
    }
}
