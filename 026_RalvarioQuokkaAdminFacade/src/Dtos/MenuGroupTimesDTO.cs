/*
 * Holds one named time window for a menu group, with its start and end kept as plain strings whose
 * format nothing here checks.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class MenuGroupTimesDTO
    {
        public string? BuzId { get; set; }
        /// <summary>
        /// Required fails validation for a null, empty or whitespace-only string, while BuzId may
        /// stay null.
        /// </summary>
        [Required]
        public string TimeName { get; set; }
        [Required]
        public string StartTime { get; set; }
        [Required]
        public string EndTime { get; set; }
        [Required]
        public string MenuGroupCode { get; set; }

        public int Mode { get; set; }

        public String Frequency { get; set; }
    }
}
