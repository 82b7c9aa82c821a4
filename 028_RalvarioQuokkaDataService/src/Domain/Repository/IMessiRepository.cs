/*
 * Extends IBaseRepository for Messi. It adds a search that returns MessiDTO results and a count
 * that returns MessiNumberDTO, and both take the same MessiQuery.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.DataModel.Data;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IMessiRepository : IBaseRepository<Messi>
{
    IEnumerable<MessiDTO>Search(MessiQuery query);
    MessiNumberDTO SearchCount(MessiQuery query);
}
