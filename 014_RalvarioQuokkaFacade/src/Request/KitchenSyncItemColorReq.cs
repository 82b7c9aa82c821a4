/*
 * Sets a colour code on one order line, found by order number and IDNo.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class KitchenSyncItemColorReq
    {
        [Required]
        public string OrderNo { get; set; }
        /// <summary>
        /// Required cannot catch a missing IDNo, because an int is never null and defaults to 0.
        /// </summary>
        [Required]
        public int IDNo { get; set; }
        public int ItemColor { get; set; }
    }
}
