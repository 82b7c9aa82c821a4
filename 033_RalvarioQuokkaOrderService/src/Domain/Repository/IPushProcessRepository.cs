/*
 * Declares the storage contract for PushProcess records on top of the generic base repository. It
 * covers paged listing, fetching records for re-push, batch updates of one field keyed by order
 * numbers, and a per-order reset, with the last two reporting through BooleanResult.
 */
using System.Collections.Generic;
using Ralvario.Quokka.Order.Service.Domain.Entity.PushCenter;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Quokka.DataSync.Service.Domain.Enums;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IPushProcessRepository : IBaseRepository<PushProcess>
    {
        /// <summary>
        /// The interface does not fix whether pageNo counts from zero or one, so check the
        /// implementation before changing callers.
        /// </summary>
        IEnumerable<PushProcess> ListRecords(int pageNo, int pageSize);
        /// <summary>
        /// 获取超时未回调推送记录
        /// </summary>
        IEnumerable<PushProcess> GetRePush();

        /// <summary>
        /// 批量更新表
        /// </summary>
        BooleanResult UpdatePushProcess(List<string> orderNos, UpFieldEnum field, int value = 1);

        /// <summary>
        /// reset接口
        /// </summary>
        BooleanResult ResetPushFlag(string orderNo, bool resetInvoice = true);
    }
}
