namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 初始数据服务
    /// </summary>
    public interface ISyncDataTableService
    {
        /// <summary>
        /// 是否已初始化
        /// </summary>
        /// <returns></returns>
        bool IsInitialTableExist(string tableName);
    }
}
