/*
 * OnlineStockSyncRecord storage keyed by onlineOrderId. A string orderVersion can be updated, or
 * used together with the id to select a record.
 */
using System.Diagnostics.CodeAnalysis;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Quokka.Order.Service.Domain.Entity;

namespace Ralvario.Quokka.Order.Service.Domain.Repository
{
    public interface IOnlineStockSyncRecordRepository:IBaseRepository<OnlineStockSyncRecord>
    {

        OnlineStockSyncRecord SelectByOnlineOrderId(string onlineOrderId);

        void UpdateOrderVersion(string onlineOrderId, string orderVersion);

        OnlineStockSyncRecord SelectByOnlineOrderIdAndVersion(string onlineOrderId, string orderVersion);
    }
}
