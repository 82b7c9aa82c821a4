/*
 * Holds one branch's table-reservation settings as plain properties: party-size bounds, hour and
 * day limits for booking and cancelling, an auto-receive switch and a stop flag. No relation
 * between the values is checked in this type.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class ReservationSettingDTO
    {
        public string id { get; set; }
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public int maxPersons { get; set; }
        public int minPersons { get; set; }
        public int reserveStartHour { get; set; }
        public int reserveEndDay { get; set; }
        public int cancelReserveHour { get; set; }
        public bool autoReceive { get; set; }
        public bool stopFlag { get; set; }
    }
}
