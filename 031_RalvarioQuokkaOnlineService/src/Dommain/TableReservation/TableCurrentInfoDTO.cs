/*
 * Identifies one table by its id, table code and area code.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableCurrentInfoDTO
    {
        public string id { get; set; }
        public string tableCode { get; set; }
        public string areaCode { get; set; }
    }
}
