/*
 * Declares the GiftCardSales repository on IBaseRepository. Its lookup by card code returns a
 * single GiftCardSales, while the service lookup of the same name returns a sequence. The ranged
 * query takes its start and end dates as strings.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.GiftCard.Service.Domain.Entity;

namespace Ralvario.Quokka.GiftCard.Service.Domain.Repository
{
    public interface IGiftCardSalesRepository : IBaseRepository<GiftCardSales>
    {
        GiftCardSales GetGiftCardSales(string cardCode);

        List<GiftCardSales> GetGiftCardSales(string cardId, string start, string end,string machineId);

        decimal GetCashAmount(DateTime startTime, DateTime endTime);

    }
}
