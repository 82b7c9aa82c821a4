/*
 * Holds a special date range kept as strings, not DateTime, with two descriptions; Active defaults
 * to true.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class SpecialDayDTO
    {
        public string SpecialStartDate { get; set; }
        public string SpecialEndDate { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public bool Active { get; set; } = true;
    }
}
