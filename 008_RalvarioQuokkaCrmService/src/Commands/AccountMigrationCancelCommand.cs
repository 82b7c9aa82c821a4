/*
 * Payload that AccountMigrationService.AccountMigrationCancel sends as JSON with its DELETE
 * request.
 */
using System;
namespace Ralvario.Quokka.Crm.Service.Commands
{
    public class AccountMigrationCancelCommand
    {
        public string branchId { get; set; }
        public string relatedMemberId { get; set; }
        public DateTime cancelTime { get; set; }
        public string operateBy { get; set; }
    }
}
