/*
 * Carries one buffet condition's settings as a flat object for JSON serialization: plan and
 * trigger item, minute-based timing values, per-order and per-guest limits and flags, where
 * nullable fields stay null when unset.
 */
using Newtonsoft.Json;
using Ralvario.Quokka.Common.Utils;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class BuffetConditionDTO
    {
        public string ConditionCode { get; set; }
        public string PlanName { get; set; }
        public string TriggerItemCode { get; set; }
        public bool EnabledFlag { get; set; }
        public int? DurationMinutes { get; set; }
        public int? ReminderBeforeMinutes { get; set; }
        public int? LastOrderBeforeMinutes { get; set; }
        public int? MaxItemsPerSubmission { get; set; }
        public int? DefaultMaxPerOrder { get; set; }
        public int? DefaultMaxPerGuest { get; set; }
        public bool? RequirePortionEqualsPersons { get; set; }
        public bool? NoTakeaway { get; set; }

        /// <summary>
        /// These two strings hold JSON text and are written and read through RawJsonStringConverter
        /// instead of the default string handling.
        /// </summary>
        [JsonConverter(typeof(RawJsonStringConverter))]
        public string OpenCategories { get; set; }
        [JsonConverter(typeof(RawJsonStringConverter))]
        public string ItemLimits { get; set; }
        public string MenuVersion { get; set; }
    }
}
