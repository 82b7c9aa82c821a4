/*
 * Declares a single operation that initialises the service's database.
 */
namespace Ralvario.Kangaroo.Sync.Service.Application
{
    public interface IUpgradeService
    {
        /// <summary>
        /// 初始化数据库
        /// </summary>
        void InitialDB();
    }
}
