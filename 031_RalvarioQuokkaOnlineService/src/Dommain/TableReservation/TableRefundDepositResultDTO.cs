/*
 * Pairs a reservation id with the deposit amount to refund for it.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableRefundDepositResultDTO
    {
        public string reservationId { get; set; }
        public decimal refundDeposit { get; set; }
    }
}
