/*
 * AccountPayRecv storage adding a list of pay records looked up by a string orderNo.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IAccountPayRecvRepository : IBaseRepository<Entity.AccountPayRecv>
    {
        List<Entity.AccountPayRecv> GetPayRecvListByOrderNo(string orderNo);
    }
}
