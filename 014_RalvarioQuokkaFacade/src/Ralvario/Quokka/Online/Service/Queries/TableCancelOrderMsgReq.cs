/*
 * Carries the reservation id, operator and decimal refund amount of a table cancellation.
 */
namespace Ralvario.Quokka.Online.Service.Queries
{
    public class TableCancelOrderMsgReq
    {
        public string reservationId { get; set; }

        public string operateBy { get; set; }

        public decimal refundAmount { get; set; }

    }
}
