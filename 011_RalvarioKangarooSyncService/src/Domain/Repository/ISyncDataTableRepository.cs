using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.DDD;


namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 初始化同步表仓储
    /// </summary>
    public interface ISyncDataTableRepository: IBaseRepository<SyncDataTable>
    {
        /// <summary>
        /// 清空初始同步状态
        /// </summary>
        void clearData();

        /// <summary>
        /// 更新初始化状态(Status, DataReadyTime, SyncInitTime)
        /// </summary>
        void UpdateInitStatus(SyncDataTable syncDataTable);
    }
}
