/*
 * Lists the cancelled items of one order through an injected repository, using the order number as
 * the parent id for ListByParentId.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class CancelSalesItemService : ICancelSalesItemService
    {
        [Inject]
        public ICancelSalesItemRepository CancelSalesItemRepository { get; set; }

        public IEnumerable<CancelSalesItem> ListByOrderNo(string orderNo)
        {
            return CancelSalesItemRepository.ListByParentId(orderNo);
        }
    }
}
