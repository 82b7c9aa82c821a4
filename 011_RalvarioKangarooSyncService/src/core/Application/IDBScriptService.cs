using System.Collections.Generic;

namespace Ralvario.Kangaroo.Sync.Service.core.Application
{
    /// <summary>
    /// 脚本服务
    /// </summary>
    public interface IDBScriptService
    {
        /// <summary>
        /// 生成脚本项
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        List<string> GenerateScript(string tableName);
  
    }
}
