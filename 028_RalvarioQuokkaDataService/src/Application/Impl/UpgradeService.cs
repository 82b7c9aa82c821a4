using Ninject;
using Ralvario.Quokka.Data.Service.Domain.Enums;
using Ralvario.Quokka.Data.Service.Domain.Repository;

namespace Ralvario.Quokka.Data.Service.Application.Impl
{
    /// <summary>
    /// Database backup, schema upgrade and clearing of data, carried out by the upgrade repository.
    /// </summary>
    public class UpgradeService : IUpgradeService
    {
        [Inject]
        public IUpgradeRepository UpgradeRepository { get; set; }

        public void BackupDB(string fullFileName, string dbName)
        {
            UpgradeRepository.BackupDB(fullFileName, dbName);
        }

        public void UpgradeStructure()
        {
            UpgradeRepository.UpgradeStructure();
        }

        public void ClearData(DataTypeEnum dataType)
        {
            UpgradeRepository.ClearData(dataType);
        }
    }
}
