/*
 * Builds merchant-scoped migration URLs under the configured ServiceUrl and passes each request to
 * a new HttpHelper, returning its RespMessage unchanged. The check sends its query by GET, while
 * migrating and cancelling share one customer URL and differ only by POST versus DELETE.
 */
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Queries;
namespace Ralvario.Quokka.Crm.Service.Application.Impl
{
    public class AccountMigrationService : IAccountMigrationService
    {
        public RespMessage<string> AccountMigrationCheck(string merchantId, AccountMigrationCheckQuery query)
        {
            // The customer appears only inside the query object, and the path carries the merchant
            // alone.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/init/{merchantId}/migration-verification";
            return new HttpHelper<string>().HTTPGet(url, query);
        }

        public RespMessage<string> AccountMigration(string merchantId, long customerId, AccountMigrationCommand command)
        {
            // This URL is identical to the one the cancel method uses, so a change to one path
            // must be made to both.
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/init/{merchantId}/migration/{customerId}";
            return new HttpHelper<string>().HTTPJsonPost(url, command);
        }

        public RespMessage<string> AccountMigrationCancel(string merchantId, long customerId, AccountMigrationCancelCommand command)
        {
            string url = $"{StaticConfig.Settings.ServiceUrl}/api/vs/init/{merchantId}/migration/{customerId}";
            return new HttpHelper<string>().HTTPJsonDelete(url, command);
        }
    }
}
