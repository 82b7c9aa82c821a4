namespace Ralvario.Quokka.Data.Service.Application
{
    /// <summary>
    /// Database backup, schema upgrade and clearing of data.
    /// </summary>
    public interface IUpgradeService
    {
        void BackupDB(string fullFileName ,string dbName);
        void UpgradeStructure();

        /// <summary>
        /// Clears the data of the chosen kind.
        /// </summary>
        void ClearData(Domain.Enums.DataTypeEnum dataType);
    }
}
