/*
 * Repository contract for PriceTableConfig that sets a table's integer status by its code and
 * lists all valid configs.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Product.Service.Domain.Entity;
namespace Ralvario.Quokka.Product.Service.Domain.Respository
{
    public interface IPriceTableConfigRepository : IBaseRepository<PriceTableConfig>
	{
        void updateStatus(string priceTableCode, int status);
        IEnumerable<PriceTableConfig> ListAllValidConfig();
    }
}
