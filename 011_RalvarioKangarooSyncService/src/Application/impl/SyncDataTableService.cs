/*
 * Reports whether a table has an initialisation record by looking up the table name as an id in
 * the sync data table repository.
 */
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Service.Application.impl
{
    /// <summary>
    /// 初始数据服务
    /// </summary>
    public class SyncDataTableService : ISyncDataTableService
    {
        [Ninject.Inject]
        public ISyncDataTableRepository SyncDataTableRepository { get; set; }

        /// <summary>
        /// 是否已初始化
        /// </summary>
        /// <returns></returns>
        public bool IsInitialTableExist(string tableName)
        {
            // Any existing row counts as initialised, whatever it contains.
            return SyncDataTableRepository.GetById(tableName) != null;
        }
    }
}
