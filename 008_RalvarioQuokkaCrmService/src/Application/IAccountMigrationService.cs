/*
 * Declares account migration operations, each scoped by merchant id and returning a string-typed
 * RespMessage: a query-driven check, then migration and its cancellation for one customer id.
 */
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Crm.Service.Queries;
using Ralvario.Quokka.Crm.Service.Commands;

namespace Ralvario.Quokka.Crm.Service.Application
{
    public interface IAccountMigrationService
    {
        RespMessage<string> AccountMigrationCheck(string merchantId, AccountMigrationCheckQuery query);

        RespMessage<string> AccountMigration(string merchantId, long customerId, AccountMigrationCommand command);

        RespMessage<string> AccountMigrationCancel(string merchantId, long customerId, AccountMigrationCancelCommand command);
    }
}
