/*
 * Groups a merchant and branch with the TableBookingDetailDTO records of their reserved tables.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableBookingInfoDTO
    {
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public List<TableBookingDetailDTO> reservationTableInfoList { get; set; }
    }
}
