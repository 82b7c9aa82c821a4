using System.Collections.Generic;
using System.Data;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 查询BUSINESS系统的数据
    /// </summary>
    public interface IBusinessDataRepository
    {
        /// <summary>
        /// 查询符合条件的记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="keyName"></param>
        /// <param name="keyIdList"></param>
        DataTable listSyncDataTable(string tableName, string keyName, IList<string> keyIdList);

        /// <summary>
        /// 查询所有记录
        /// </summary>
        /// <param name="tableName"></param>
        DataTable ListScriptData(string tableName);
    }
}
