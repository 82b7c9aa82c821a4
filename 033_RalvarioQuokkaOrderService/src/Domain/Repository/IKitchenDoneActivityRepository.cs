/*
 * KitchenDoneActivity storage adding CleanLog, which takes an end date and returns nothing.
 */
using System;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IKitchenDoneActivityRepository:IBaseRepository<KitchenDoneActivity>
    {
        void CleanLog(DateTime endDate);
    }
}
