/*
 * Bundles a placed table order's reservation and order identifiers, its order time as a long, the
 * deposit flag and amount, and the auto-receive flag.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableOrderPlacelDTO
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string reservationId { get; set; }
        public string orderNo { get; set; }
        public long orderTime { get; set; }
        public bool needDeposit { get; set; }
        public decimal deposit { get; set; }
        public bool autoReceive { get; set; }
    }
}
