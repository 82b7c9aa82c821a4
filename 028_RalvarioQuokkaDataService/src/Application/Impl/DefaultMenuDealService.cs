/*
 * Application service for DefaultMenuDeal entities; all behaviour comes from BaseService over
 * IDefaultMenuDealRepository.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class DefaultMenuDealService : BaseService<DefaultMenuDeal, IDefaultMenuDealRepository>, IDefaultMenuDealService
    {
    }
}
