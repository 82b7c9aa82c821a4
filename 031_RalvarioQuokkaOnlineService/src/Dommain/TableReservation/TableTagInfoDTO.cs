/*
 * Describes one table tag of a branch, with a code and up to three names.
 */
namespace Ralvario.Quokka.Online.Service.Dommain.TableReservation
{
    public class TableTagInfoDTO
    {
        public string id { get; set; }
        public string merchantId { get; set; }
        public string branchId { get; set; }
        public string tagCode { get; set; }
        public string tagName { get; set; }
        public string tagName1 { get; set; }
        public string tagName2 { get; set; }
        /// <summary>
        /// available and stopFlag are separate flags, each set independently.
        /// </summary>
        public bool available { get; set; }
        public bool stopFlag { get; set; }
    }
}
