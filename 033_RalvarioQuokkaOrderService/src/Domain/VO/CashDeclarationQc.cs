using System;

namespace Ralvario.Quokka.Order.Service.Domain.VO
{
    /// <summary>
    /// Filter for cash declarations; every field is optional and the property names are the SQL
    /// parameter names.
    /// </summary>
    public class CashDeclarationQc
    {
        /// <summary>
        /// Declarations that ended at or after this time.
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Declarations that ended at or before this time.
        /// </summary>
        public DateTime? EndTime { get; set; }

        public string StaffName { get; set; }

        public string MachineId { get; set; }
    }
}
