/*
 * Carries a merchant ID and a terminal ID as non-nullable integers, plus an integration key
 * string.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class TyroMachinePairSimpleResp
    {
        public int MerID { get; set; }
        public int TerminalID { get; set; }
        public string? IntegrationKey { get; set; } //Not implemented
    }
}
