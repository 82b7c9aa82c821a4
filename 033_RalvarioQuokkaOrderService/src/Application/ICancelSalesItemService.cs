/*
 * Declares a lookup of CancelSalesItem rows for one order number, without the IBaseService
 * members.
 */
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface ICancelSalesItemService
    {

        IEnumerable<CancelSalesItem> ListByOrderNo(string orderNo);
    }
}
