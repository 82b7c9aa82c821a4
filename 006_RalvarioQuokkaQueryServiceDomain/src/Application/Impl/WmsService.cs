/*
 * Builds the warehouse sales export for a time window. Order heads are read first, then the lines
 * of exactly those heads by their order numbers, then the orders cancelled in the window. Each
 * list is materialised before the result is returned.
 */
using System;
using System.Linq;
using Ninject;
using Ralvario.Quokka.Query.Service.Domain.Entity;
using Ralvario.Quokka.Query.Service.Domain.Repository;

namespace Ralvario.Quokka.Query.Service.Application.Impl
{
    public class WmsService : IWmsService
    {
        [Inject]
        public IWmsRepository WmsRepository { get; set; }

        public WmsOrderInfo ListSaleOrders(DateTime startTime, DateTime endTime)
        {
            var heads = WmsRepository.ListNormalOrderHeads(startTime, endTime).ToList();
            // The lines are those of the heads listed above, whatever their own update time.
            var items = WmsRepository.ListSaleOrderItems(heads.Select(x => x.OrderNo).ToList()).ToList();
            // Cancelled orders come from their own window query, independent of the heads read
            // above.
            return new WmsOrderInfo
            {
                OrderHeads = heads,
                OrderItems = items,
                CanceledOrders = WmsRepository.ListCanceledOrders(startTime, endTime).ToList()
            };
        }
    }
}
