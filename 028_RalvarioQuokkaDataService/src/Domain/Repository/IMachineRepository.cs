/*
 * Extends IBaseRepository for Machine with a lookup by drawer number, a change of drawer number
 * for a set of machines, and an IP address update for one machine id.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Data.Service.Domain.Entity;

namespace Ralvario.Quokka.Data.Service.Domain.Repository
{
    public interface IMachineRepository : IBaseRepository<Machine>
    {
        IEnumerable<Machine> ListByDrawerNo(string drawerNo);

        void UpdateDrawerNo(IEnumerable<Machine> machineIdList, string newDrawerNo);

        void UpdateIpAddress(string machineId, string ipAddress);
    }
}
