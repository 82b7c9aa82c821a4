/*
 * Plain holder for a table number with its booking start and expiry times.
 */
using System;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    public class BookingTableSet
    {
        public string TableNo { get; set; }

        public DateTime BookingDate { get; set; }

        public DateTime ExpireTime { get; set; }
    }
}
