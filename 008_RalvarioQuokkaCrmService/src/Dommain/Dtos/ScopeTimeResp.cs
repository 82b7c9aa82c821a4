/*
 * Time window kept as separate hour and minute ints, where the end minute field is named
 * EntMinuts.
 */
namespace Ralvario.Quokka.Crm.Service.Dommain.Dtos
{
    public class ScopeTimeResp
    {
        public int StartHour { get; set; }
        public int StartMinute { get; set; }
        public int EndHour { get; set; }
        public int EntMinuts { get; set; }
    }
}
