/*
 * Declares KitchenDoneActivity services on IBaseService, plus CleanLog, which takes an end date as
 * the cutoff for clearing log records.
 */
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using System;

namespace Ralvario.Quokka.Order.Service.Application
{
    /// <summary>
    /// 厨显完成记录接口
    /// </summary>
    public interface IKitchenDoneActivityService : IBaseService<KitchenDoneActivity>
    {
        void CleanLog(DateTime endDate);
    }
}
