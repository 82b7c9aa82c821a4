/*
 * Declares gift card sales operations without the IBaseService members. It reads sales by card
 * code, or by card id, date strings and machine id. It also saves one GiftCardSales or a batch of
 * them, and totals a cash amount over a time window.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.GiftCard.Service.Domain.Entity;

namespace Ralvario.Quokka.GiftCard.Service.Application
{
    public interface IGiftCardSalesService
    {
        IEnumerable<GiftCardSales> GetGiftCardSales(string cardCode);

        void SaveGiftCardSales(GiftCardSales giftCardSales);

        void SaveBatchGiftCardSales(List<GiftCardSales> giftCardSales);

        List<GiftCardSales> GetGiftCardSales(string cardId, string startDate, string endDate, string machineId);

        decimal GetCashAmount(DateTime startTime, DateTime endTime);
    }
}
