/*
 * Application service for MachineLinkTableGroup entities; it adds a lookup by table number that
 * passes straight through to the repository.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    public class MachineLinkTableGroupService : BaseService<MachineLinkTableGroup, IMachineLinkTableGroupRepository>, IMachineLinkTableGroupService
    {
        public IEnumerable<MachineLinkTableGroup> ListByTableNo(string tableNo)
        {
            return GetRepository().ListByTableNo(tableNo);
        }
    }
}
