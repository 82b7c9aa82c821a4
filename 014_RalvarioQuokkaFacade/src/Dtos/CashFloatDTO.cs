/*
 * Describes one cash float operation on a machine by a named operator; operator name and machine
 * ID are required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CashFloatDTO
    {
        public DateTime OpDate { get; set; }

        [Required]
		public string OpName { get; set; }

        public string Description { get; set; }

        [Required]
		public string MachineID { get; set; }

        public bool NotOpenDrawer { get; set; }

        /// <summary>
        /// Both amounts start at -1, so an amount the caller never sets reads as -1 rather than 0.
        /// </summary>
        public decimal CashIn { get; set; } = -1;

        public decimal CashOut { get; set; } = -1;
    }
}
