using System;
using System.Collections.Generic;
using Ninject;
using Ralvario.Quokka.GiftCard.Service.Domain.Entity;
using Ralvario.Quokka.GiftCard.Service.Domain.Repository;

namespace Ralvario.Quokka.GiftCard.Service.Application.Impl
{
    /// <summary>
    /// Gift card sales kept in IGiftCardSalesRepository.
    /// </summary>
    public class GiftCardSalesService : IGiftCardSalesService
    {
        [Inject]
        public IGiftCardSalesRepository GiftCardSalesRepository { get; set; }

        /// <summary>
        /// Every payment row of the card, newest first.
        /// </summary>
        public IEnumerable<GiftCardSales> GetGiftCardSales(string cardCode)
        {
            return GiftCardSalesRepository.GetGiftCardSales(cardCode, null, null, null);
        }

        public void SaveGiftCardSales(GiftCardSales giftCardSales)
        {
            GiftCardSalesRepository.Add(giftCardSales);
        }

        /// <summary>
        /// BatchAdd sets no ids, so each row gets its merchant and branch here.
        /// </summary>
        public void SaveBatchGiftCardSales(List<GiftCardSales> giftCardSales)
        {
            giftCardSales.ForEach(x => x.AutoSetupID());
            GiftCardSalesRepository.BatchAdd(giftCardSales);
        }

        public List<GiftCardSales> GetGiftCardSales(string cardId, string startDate, string endDate, string machineId)
        {
            return GiftCardSalesRepository.GetGiftCardSales(cardId, startDate, endDate, machineId);
        }

        public decimal GetCashAmount(DateTime startTime, DateTime endTime)
        {
            return GiftCardSalesRepository.GetCashAmount(startTime, endTime);
        }
    }
}
