/*
 * Carries the name and value of a button pressed for the EFT transaction given by PosRefId.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class EftButtonReq
    {
        public string ButtonName { get; set; }
        public string ButtonVal { get; set; }
        public string PosRefId { get; set; }
    }
}
