/*
 * Asks to lock a table, naming the table and the locker; both are required.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class LockTableReq
    {
        [Required]
        public string TableNo { get; set; }
        [Required]
        public string TableLockerName { get; set; }
    }
}
