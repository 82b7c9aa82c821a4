/*
 * Declares the AccountSales service contract on top of the generic IBaseService operations. It
 * adds members that create an AccountSales record from an OrderHead and its RecvAcct, list records
 * by guest, by NotPay state or by time range, and update a record or a guest's name. It also sends
 * a statement email whose outcome comes back as a RespMessage<string>.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.VO;

namespace Ralvario.Quokka.Order.Service.Application
{
    public interface IAccountSalesService : IBaseService<AccountSales>
    {

        void AddAccountSales(OrderHead orderHead, RecvAcct recvAcct);

        List<AccountSales> QueryNotPayList();

        List<AccountSales> QueryGuestNotPayList(long guestId);

        void UpdateAccountSales(AccountSales item);

        RespMessage<string> SendStatementEmail(AccountSalesStatementCommand command); 
        List<AccountSales> QueryGuestAccountSalseList(long guestId, DateTime dateTime, DateTime nowTime);

        void UpdateAccountSalesGuestName(long guestId, string guestName);

        List<AccountSales> QueryAccountSalesList(DateTime startTime, DateTime endTime);
    }
}
