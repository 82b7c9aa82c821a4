/*
 * Exposes print condition setup through the shared base setup facade. It declares no members of
 * its own, so all of its operations come from the base class.
 */
using Ninject;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Admin.Facade
{
    public class PrintConditionSetupFacade : BaseSetupFacade<IPrintConditionService, PrintConditionDTO, PrintCondition>, ISetupFacade<PrintConditionDTO>
    {
    }
}
