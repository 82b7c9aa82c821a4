using System;
using Ralvario.Quokka.Query.Service.Domain.Entity;

namespace Ralvario.Quokka.Query.Service.Application
{
    /// <summary>
    /// Sales data for the warehouse.
    /// </summary>
    public interface IWmsService
    {
        /// <summary>
        /// Orders updated, and orders cancelled, between the two times (both inclusive).
        /// </summary>
        WmsOrderInfo ListSaleOrders(DateTime startTime, DateTime endTime);
    }
}
