/*
 * Lists the columns the shared base repository uses to read and write drawer-open records, with no
 * queries of its own.
 */
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class DrawerOpenRecordRepository : BaseRepository<DrawerOpenRecord>, IDrawerOpenRecordRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "BuzId", "OpenDateTime", "OpName", "Reasons", "MachineID" };
        }

    }
}
