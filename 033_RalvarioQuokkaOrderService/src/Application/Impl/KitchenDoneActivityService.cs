/*
 * Adds log cleanup for kitchen done activity on top of the generic base service, using a
 * separately injected repository property.
 */
using Ninject;
using System;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Repository;

namespace Ralvario.Quokka.Order.Service.Application.Impl
{
    public class KitchenDoneActivityService : Ralvario.Infrastructure.Common.DDD.BaseService<KitchenDoneActivity, IKitchenDoneActivityRepository>, IKitchenDoneActivityService
    {

        [Inject]
        public IKitchenDoneActivityRepository KitchenDoneActivityRepository
        {
            get;
            set;
        }

        /// <summary>
        /// 删除指定日期前的全部日志
        /// </summary>
        /// <param name="endDate"></param>
        public void CleanLog(DateTime endDate)
        {
            // Passes endDate straight through, so the repository decides which records fall before
            // it. The call throws if the injected property was never set.
            KitchenDoneActivityRepository.CleanLog(endDate);
        }

    }
}
