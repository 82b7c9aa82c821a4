/*
 * Carries one EFT log entry as a machine ID, a key and text.
 */
namespace Ralvario.Quokka.Facade.Response
{
    public class EftLogResp
    {
        public string? MachineID { get; set; }

        public string? LogKey { get; set; }

        public string? LogText { get; set; }
    }
}
