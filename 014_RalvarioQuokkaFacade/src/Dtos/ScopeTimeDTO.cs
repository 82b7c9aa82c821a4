/*
 * Start and end hours and minutes as plain ints, with no range checks.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class ScopeTimeDTO
    {
        public int StartHour { get; set; }

        public int StartMinute { get; set; }

        public int EndHour { get; set; }

        public int EntMinuts { get; set; }
    }
}
