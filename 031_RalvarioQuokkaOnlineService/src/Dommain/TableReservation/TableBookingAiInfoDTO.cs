/*
 * Groups a merchant and branch with a list of TableCurrentInfoDTO table records.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableBookingAiInfoDTO
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public List<TableCurrentInfoDTO> currentTableInfo { get; set; }
    }
}
