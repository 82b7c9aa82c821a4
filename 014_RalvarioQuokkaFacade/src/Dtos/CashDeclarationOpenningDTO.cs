/*
 * Describes an opening for a staff member and machine over a time window, with its total and the
 * cash totals it will add.
 */
using System;

namespace Ralvario.Quokka.Facade.Dtos
{
    public class CashDeclarationOpenningDTO
    {
        public string StaffName { get; set; }

        public string MachineID { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public decimal TotalAmount { get; set; }

        public CashDeclarationIncrementValue WillIncrementValue { get; set; }
    }
}
