/*
 * Database-level contract outside IBaseRepository: a backup to a file name for a named database, a
 * structure upgrade, and a data clear chosen by DataTypeEnum.
 */
using Ralvario.Quokka.Data.Service.Domain.Enums;

namespace Ralvario.Quokka.Data.Service.Domain.Repository;

public interface IUpgradeRepository
{
    void BackupDB(string fullFileName, string dbName);
    void UpgradeStructure();
    void ClearData(DataTypeEnum dataType);
}
