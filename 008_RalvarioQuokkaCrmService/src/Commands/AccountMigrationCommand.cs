/*
 * Payload that AccountMigrationService.AccountMigration posts as JSON for one customer, with fund
 * and point balances as ints, a DateTime and the operator.
 */
using System;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class AccountMigrationCommand
    {
        public string branchId { get; set; }
        public string relatedMemberId { get; set; }
        public int fundBalance { get; set; }
        public int pointBalance { get; set; }
        public DateTime migrateTime { get; set; }
        public string operateBy { get; set; }
    }
}
