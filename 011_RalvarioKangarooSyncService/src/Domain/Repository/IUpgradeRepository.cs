/*
 * Data-layer contract behind the database initialisation that UpgradeService triggers.
 */
namespace Ralvario.Kangaroo.Sync.Service.Domain.Repository
{
    public interface IUpgradeRepository
    {
        void InitialDB();
    }
}
