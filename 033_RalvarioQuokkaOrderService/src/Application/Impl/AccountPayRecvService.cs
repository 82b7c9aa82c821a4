/*
 * Reads AccountPayRecv receipt rows for one order number through the repository returned by the
 * generic base service's GetRepository. It adds no filtering or checks of its own.
 */
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.Order.Service.Domain.VO;
using Ralvario.Quokka.Order.Service.Domain.Repository;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    /// <summary>
    /// 收款服务层的实现
    /// </summary>
    public class AccountPayRecvService : Ralvario.Infrastructure.Common.DDD.BaseService<AccountPayRecv, IAccountPayRecvRepository>, IAccountPayRecvService
    {
        public List<AccountPayRecv> GetPayRecvListByOrderNo(string orderNo)
        {
            return GetRepository().GetPayRecvListByOrderNo(orderNo);
        }
    }
}
