/*
 * A single int day of week; no range or enum is enforced.
 */
namespace Ralvario.Quokka.Facade.Dtos
{
    public class ScopeWeekDTO
    {
        public int DayOfWeek { get; set; }
    }
}
