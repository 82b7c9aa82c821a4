/*
 * Declares saving, searching by an OrderSearchField and fetching by order number for
 * CancelSalesHead records, without the IBaseService members.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface ICancelSalesHeadService 
    {
        void SaveCancelOrder(CancelSalesHead cancelSalesHead);

        IEnumerable<CancelSalesHead> SearchOrders(OrderSearchField searchField);

        CancelSalesHead GetOrderByOrderNo(string orderNo);
    }
}
