/*
 * Declares reads of order data: normal order heads and canceled orders within a time window, and
 * sale items fetched for a list of order numbers.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Query.Service.Domain.Repository
{
    public interface IWmsRepository
    {
        IEnumerable<WmsOrderHead> ListNormalOrderHeads(DateTime startTime, DateTime endTime);

        IEnumerable<WmsOrderItem> ListSaleOrderItems(IEnumerable<String> orderNoList);

        IEnumerable<WmsCanceledOrder> ListCanceledOrders(DateTime startTime, DateTime endTime);
    }
}
