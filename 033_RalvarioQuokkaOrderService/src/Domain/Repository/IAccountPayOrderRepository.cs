/*
 * AccountPayOrder storage adding one query: a guest's success pay orders by long guestId within a
 * start and end time.
 */
using System;
using System.Collections.Generic;
using Ralvario.Infrastructure.Common.DDD;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IAccountPayOrderRepository : IBaseRepository<Entity.AccountPayOrder>
    {
        List<Entity.AccountPayOrder> getGuestSuccessPayOrders(long guestId, DateTime startTime,DateTime endTime);
    }
}
