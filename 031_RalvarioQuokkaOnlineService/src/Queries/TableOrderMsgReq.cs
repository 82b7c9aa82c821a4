/*
 * Carries a table reservation message: identifiers, a booking date range as strings, table,
 * optional tag, customer contact, party size, a received flag, a note and the operator.
 */
namespace Ralvario.Quokka.Online.Service.Queries
{
    public class TableOrderMsgReq
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        /// <summary>
        /// reservationId is a long here but a string in TableOrderDetailDTO.
        /// </summary>
        public long reservationId { get; set; }
        public string ddaBusinessId { get; set; }
        public string startBookingDate { get; set; }
        public string endBookingDate { get; set; }
        public string tableCode { get; set; }
        public long? tagId { get; set; }
        public string customerName { get; set; }
        public int numberOfPeople { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Unlike the DTOs, latestDdaUpdateTime is not nullable here, so an unset value is 0 rather
        /// than null.
        /// </summary>
        public long latestDdaUpdateTime { get; set; }
        public bool receivedStatus { get; set; }
        public string note { get; set; }
        public string operateBy { get; set; }
    }
}
