/*
 * Describes one booked table by id, table code, area code and an integer status.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableBookingDetailDTO
    {
        public string id { get; set; }
        public string tableCode { get; set; }
        public string areaCode { get; set; }
        public int status { get; set; }
    }
}
