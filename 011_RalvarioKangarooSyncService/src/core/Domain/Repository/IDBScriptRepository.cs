/*
 * Supplies data access for the script builders: table rows and column metadata, plus SQL Server
 * system-object and column lookups by table name or object id.
 */
using System.Data;

namespace Ralvario.Kangaroo.Sync.Service.core.Domain.Repository
{
    /// <summary>
    /// 脚本仓储
    /// </summary>
    public interface IDBScriptRepository
    {
        string ScriptDatabase();

        DataTable GetSystemObject(string tableName);

        DataTable GetSystemColumns(int id);

        DataTable GetDataTable(string tableName);

        DataTable GetDataTableByQuery(string query);

        DataTable GetTableColumns(string tableName);
    }
}
