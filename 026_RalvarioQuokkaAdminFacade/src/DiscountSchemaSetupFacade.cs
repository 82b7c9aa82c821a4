/*
 * Discount schema setup that uses BaseSetupFacade unchanged, mapping DiscountSchemaDTO to the
 * DiscountSchema entity through IDiscountSchemaService with no overrides or extra members.
 */
using Ninject;
using Ralvario.Quokka.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Admin.Facade.Dtos;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common;
using Ralvario.Quokka.Data.Service.Application;

namespace Ralvario.Quokka.Admin.Facade
{
    public class DiscountSchemaSetupFacade : BaseSetupFacade<IDiscountSchemaService, DiscountSchemaDTO, Quokka.Data.Service.Domain.Entity.DiscountSchema>, ISetupFacade<DiscountSchemaDTO>
    {
    }
}
