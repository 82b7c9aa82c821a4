/*
 * Persisted table reservation, mapped to booktable and keyed by BookingNo. It holds the customer's
 * contact details, party size, booking and expiry times, the prepaid amount and an arrival flag,
 * plus references to a member, an order and an external identifier.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Entity
{
    [TableName("booktable")]
    public class Booking : AbstractBaseEntity
    {
        [IdField]
        public string BookingNo { get; set; }
        public string TableNo { get; set; }
        public int Kind { get; set; }
        public DateTime RecordDate { get; set; }
        public string CustomerName { get; set; }
        public string Company { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
        public int Persons { get; set; }
        public DateTime BookingDate { get; set; }
        public decimal Prepaid { get; set; }
        public string Notes { get; set; }
        public int VIPNo { get; set; }
        public bool Arrived { get; set; }
        public string OpName { get; set; }
        /// <summary>
        /// Not nullable, so an expiry that was never set holds DateTime.MinValue.
        /// </summary>
        public DateTime ExpireTime { get; set; }
        public string MemberID { get; set; }
        public string ThirdBusId { get; set; }
        public string OrderNo { get; set; }
        public bool Credit { get; set; }

    }
}
