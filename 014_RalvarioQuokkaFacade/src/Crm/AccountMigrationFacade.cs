using Ninject;
using Ralvario.Quokka.Crm.Service.Application;

namespace Ralvario.Quokka.Facade.Crm
{
    /// <summary>
    /// Moves a member account within one merchant through the CRM account migration service.
    /// </summary>
    public class AccountMigrationFacade
    {
        [Inject]
        public IAccountMigrationService AccountMigrationService { get; set; }
    }
}
