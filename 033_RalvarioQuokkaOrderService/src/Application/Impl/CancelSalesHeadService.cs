/*
 * Saves and reads cancellation orders through two injected repositories, one for heads and one for
 * items. SaveCancelOrder writes the head first and then each item, and the lookups read only the
 * head repository.
 */
using Ninject;
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class CancelSalesHeadService : ICancelSalesHeadService
    {
        [Inject]
        public ICancelSalesHeadRepository CancelSalesHeadRepository { get; set; }

        [Inject]
        public ICancelSalesItemRepository CancelSalesItemRepository { get; set; }
        /// <summary>
        /// 保存取消单；
        /// </summary>
        /// <param name="cancelSalesHead"></param>
        public void SaveCancelOrder(CancelSalesHead cancelSalesHead)
        {
            CancelSalesHeadRepository.Add(cancelSalesHead);

            foreach (var item in cancelSalesHead.salesItems)
            {
                // Items flagged as removed are skipped. The head is still added when every item is
                // removed or the list is empty, and a null salesItems throws at the foreach after
                // the head was added.
                if (!item.IsRemoved())
                {
                    CancelSalesItemRepository.Add(item);
                }
            }
        }

        public IEnumerable<CancelSalesHead> SearchOrders(OrderSearchField searchField)
        {
            return CancelSalesHeadRepository.SearchOrders(searchField);
        }

        public CancelSalesHead GetOrderByOrderNo(string orderNo)
        {
            return this.CancelSalesHeadRepository.GetById(orderNo);
        }
    }
}
