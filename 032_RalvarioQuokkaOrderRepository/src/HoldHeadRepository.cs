/*
 * Gives the shared base repository the columns of the held-order header, which are its only
 * addition to the base behaviour.
 */
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Repository
{
    public class HoldHeadRepository : BaseRepository<HoldHead>, IHoldHeadRepository
    {
        public override string[] ListColumns()
        {
            return new string[] { "ID", "PaymentDate", "Amount", "OpName", "Description","MachineID" };
        }
    }
}
