/*
 * Names the single table whose lock is to be released.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class RalvarioTOReleaseTableReq
    {
        public string TableNo { get; set; }

    }
}
