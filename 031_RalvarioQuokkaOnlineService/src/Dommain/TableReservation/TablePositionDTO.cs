/*
 * Places an item on a two-dimensional layout. relationId links it to another record, xAxis and
 * yAxis give its position, and width and height give its size. All of these are integers, with no
 * unit or range checked here; stopFlag marks the entry as stopped.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TablePositionDTO
    {
        public string id { get; set; }
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string relationId { get; set; }
        /// <summary>
        /// x轴
        /// </summary>
        public int xAxis { get; set; }
        /// <summary>
        /// y轴
        /// </summary>
        public int yAxis { get; set; }
        /// <summary>
        /// 长
        /// </summary>
        public int width { get; set; }
        /// <summary>
        /// 宽
        /// </summary>
        public int height { get; set; }
        public bool stopFlag { get; set; }
    }
}
