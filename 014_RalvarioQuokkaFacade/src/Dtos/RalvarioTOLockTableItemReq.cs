/*
 * Names one table to lock inside a RalvarioTOLockTableReq.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class RalvarioTOLockTableItemReq
    {
        public string TableNo { get; set; }
    }
}
