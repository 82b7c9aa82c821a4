/*
 * Extends IBaseRepository for MachineLinkTableGroup with one query that returns the link groups
 * for a given table number string.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface IMachineLinkTableGroupRepository : IBaseRepository<MachineLinkTableGroup>
    {
        IEnumerable<MachineLinkTableGroup> ListByTableNo(string tableNo);
    }
}
