/*
 * CancelSalesHead storage, searched with the same OrderSearchField type that
 * IOrderHeadRepository.SearchOrders takes, so one search value can query both.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface ICancelSalesHeadRepository:IBaseRepository<Entity.CancelSalesHead>
    {
        /// <summary>
        /// 查询指定条件的订单信息
        /// </summary>
        /// <param name="searchField"></param>
        /// <returns></returns>
        IEnumerable<Entity.CancelSalesHead> SearchOrders(Entity.OrderSearchField searchField);

    }
}
