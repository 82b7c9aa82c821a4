/*
 * Repository contract for MenuGroupTimes whose one extra query lists the groups valid at a time
 * given as a string.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using System.Collections.Generic;
namespace Ralvario.Quokka.Product.Service.Domain.Respository
{
    public interface IMenuGroupTimesRepository : IBaseRepository<MenuGroupTimes>
	{
        IEnumerable<MenuGroupTimes> listValidGroupByTime(string currentTime);
    }
}
