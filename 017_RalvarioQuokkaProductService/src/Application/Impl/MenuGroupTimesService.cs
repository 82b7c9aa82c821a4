/*
 * Adds one query to the generic menu group times service. The caller's currentTime string goes
 * unchanged to the repository, with no parsing or checking here.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Quokka.Product.Service.Domain.Respository;

namespace Ralvario.Quokka.Product.Service.Application.Impl
{
    public class MenuGroupTimesService : BaseService<MenuGroupTimes, IMenuGroupTimesRepository>, IMenuGroupTimesService
    {
        public IEnumerable<MenuGroupTimes> listValidGroupByTime(string currentTime)
        {
            return this.GetRepository().listValidGroupByTime(currentTime);
        }
    }
}
