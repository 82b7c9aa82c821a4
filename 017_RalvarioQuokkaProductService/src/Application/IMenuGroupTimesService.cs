/*
 * Service contract for MenuGroupTimes that adds one query listing the groups valid for a time
 * passed as a string.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Application
{
    public interface IMenuGroupTimesService : IBaseService<MenuGroupTimes>
	{
        IEnumerable<MenuGroupTimes> listValidGroupByTime(string currentTime);
    }
}
