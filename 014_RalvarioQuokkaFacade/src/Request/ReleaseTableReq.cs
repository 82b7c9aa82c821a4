/*
 * Asks to release a table, naming the table and a locker of at most 50 characters, with a flag to
 * force the release.
 */
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Order.Service.Domain;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Request
{
    public class ReleaseTableReq
    {
        [Required]
        public string TableNo { get; set; }
        [Required]
        [MaxLength(50)]
        public string TableLockerName { get; set; }
        public bool ForceRelease { get; set; }
    }
}
