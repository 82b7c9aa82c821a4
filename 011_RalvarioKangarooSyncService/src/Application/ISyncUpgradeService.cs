namespace Ralvario.Kangaroo.Sync.Service.Application
{
    /// <summary>
    /// 数据库升级应用
    /// </summary>
    public interface ISyncUpgradeService
    {
        /// <summary>
        /// 初始化数据库
        /// </summary>
        void InitialDB();
    }
}
