/*
 * Asks to lock a set of tables for one machine. MachineId must be supplied.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class RalvarioTOLockTableReq
    {
        [Required]
        public string MachineId { get; set; }

        public IList<RalvarioTOLockTableItemReq> Tables;
    }
}
