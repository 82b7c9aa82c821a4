/*
 * Describes one table of a branch: its area, seat limits, shape, type, reservation support and
 * layout position.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableSetPictureDTO
    {
        public string id { get; set; }
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public int priority { get; set; }
        public string children { get; set; }
        public string areaId { get; set; }
        public string areaCode { get; set; }
        public string areaName { get; set; }
        public int type { get; set; }
        /// <summary>
        /// The seat counts are plain ints, and nothing in this class checks them against each
        /// other.
        /// </summary>
        public int defaultSeats { get; set; }
        public int minSeats { get; set; }

        public int maxSeats { get; set; }

        public int virtualReality { get; set; }

        public int shape { get; set; }

        public bool supportReserve { get; set; }

        public bool stopFlag { get; set; }

        public TablePositionDTO position { get; set; }
        /// <summary>
        /// Text descriptions kept alongside the numeric type and shape codes.
        /// </summary>
        public string TableSetTypeDesc { get; set; }
        public string TableSetShapeDesc { get; set; }
    }
}
