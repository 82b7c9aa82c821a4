/*
 * Query object that AccountMigrationService.AccountMigrationCheck passes with its GET request.
 */
namespace Ralvario.Quokka.Crm.Service.Queries
{
    public class AccountMigrationCheckQuery
    {
        public long customerId { get; set; }
        public string relatedMemberId { get; set; }
    }
}
