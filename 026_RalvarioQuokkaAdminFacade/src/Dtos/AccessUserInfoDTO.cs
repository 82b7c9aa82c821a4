/*
 * Holds a staff account's profile, contact details and settings for input and JSON output. New
 * instances start enabled, with today's date as birthday, and the secure code is kept out of
 * serialised output.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    public class AccessUserInfoDTO
    {
        /// <summary>
        /// These defaults apply only when the object is built through this constructor. A
        /// deserialiser that sets the properties afterwards overrides them.
        /// </summary>
        public AccessUserInfoDTO()
        {
            AccountEnabled = true;
            // Takes the date part of DateUtils.LocalTime, so the birthday defaults to midnight of
            // the current local day.
            Birthday = DateUtils.LocalTime.Date;
        }

        /// <summary>
        /// Validation rejects null or blank names. The property is non-nullable, so it should be
        /// set before use.
        /// </summary>
        [Required]
        public string StaffName { get; set; }
        /// <summary>
        /// Required on input but left out of JSON output by ShouldSerializeSecureCode, so the secure code is never
        /// serialised back.
        /// </summary>
        [Required]
        public string? SecureCode { get; set; }
        public bool ShouldSerializeSecureCode() => false;
        public bool Supervisor { get; set; }
        public DateTime Birthday { get; set; }
        public string? Telephone { get; set; }
        public string? Mobile { get; set; }
        public string? Fax { get; set; }
        public string? Address { get; set; }
        public decimal Rate { get; set; }
        public bool AccountEnabled { get; set; }
        public int InquirySalesRelatedReportDays { get; set; }
        /// <summary>
        /// These are non-nullable, so an omitted value reads as 0 rather than null.
        /// </summary>
        public int DrawerPortNumber { get; set; }
        public int DefaultDrawerPortNumber { get; set; }

    }
}
