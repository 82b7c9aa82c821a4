/*
 * Carries one charge rule: a decimal rate, a model, a daily time window, switches per order type,
 * optional weekdays and a special date range.
 */
namespace Ralvario.Quokka.DataModel.Data
{
    public class ChargeScopeDTO
    {
        public decimal ChargeRate { get; set; }
        public ChargeScopeModelEnum Model { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool ApplyOnDineIn { get; set; }
        public bool ApplyOnTakeaway { get; set; }
        public bool ApplyOnQuickSale { get; set; }
        public bool ApplyOnDelivery { get; set; }
        public bool ApplyOnPickup { get; set; }
        /// <summary>
        /// Nullable, so a missing weekday list stays null rather than empty; check it before
        /// iterating.
        /// </summary>
        public List<DayOfWeekEnum>? FreDayOfWeekList { get; set; } 
        public DateTime SpecialStartDate { get; set; }
        public DateTime SpecialEndDate { get; set; }
        /// <summary>
        /// Both stamps default to local DateTime.Now at construction unless a caller overwrites
        /// them.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public DateTime UpdatedAt { get; set; } = DateTime.Now;
    }

}
