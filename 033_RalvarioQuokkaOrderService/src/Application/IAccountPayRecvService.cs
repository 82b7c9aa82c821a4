using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    ///<Summary>
    /// 会员支付订单Service接口
    ///</Summary>
    public interface IAccountPayRecvService : IBaseService<AccountPayRecv>
    {
        /// <summary>
        /// 根据订单orderNo查询会员支付收银信息
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        List<AccountPayRecv> GetPayRecvListByOrderNo(string orderNo);
    }
}
