using System.Collections.Generic;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;

namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 数据库文件空间仓储
    /// </summary>
    public interface IDataBaseSpaceRepository
    {
        /// <summary>
        /// 返回数据库文件空间
        /// </summary>
        /// <returns></returns>
        IEnumerable<DataBaseSpace> ListDBFileSpace();
    }
}
