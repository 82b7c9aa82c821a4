/*
 * Carries one EFT log entry: machine, key, text and sequence number.
 */
namespace Ralvario.Quokka.Facade.Request
{
    public class EftLogReq
    {
        public string MachineID { get; set; }
        public string LogKey { get; set; }
        public string LogText { get; set; }
        public int Seq { get; set; }
    }
}
