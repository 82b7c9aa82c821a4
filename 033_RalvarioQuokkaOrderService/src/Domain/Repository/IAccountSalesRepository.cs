/*
 * AccountSales storage with not-paid lists, either overall or for one long guestId, and a guest's
 * list within a time range. It also has a time-range list for all guests, plus two updates: one
 * for a whole item and one for the guest name of a guestId.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IAccountSalesRepository : IBaseRepository<AccountSales>
    {
        List<AccountSales> QueryNotPayList();

        List<AccountSales> QueryGuestNotPayList(long guestId);

        void UpdateAccountSales(AccountSales item);

        List<AccountSales> QueryGuestAccountSalseList(long guestId, DateTime startTime, DateTime endTime);
        void UpdateAccountSalesGuestName(long guestId,string guestName);

        List<AccountSales> QueryAccountSalesList(DateTime startTime,DateTime endTime);
    }
}
