namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    /// <summary>
    /// 数据库升级应用
    /// </summary>
    public interface ISyncUpgradeRepository
    {
        /// <summary>
        /// 初始化数据库
        /// </summary>
        void InitialDB();
    }
}
