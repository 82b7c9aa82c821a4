/*
 * Reports each file of the connected database as a name, path and size in gigabytes. It picks the
 * query by the configured database type: SQL Server's file catalog, or SQLite's attached-database
 * list with sizes read from disk. Any other type yields an empty list.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain.Entity;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;

namespace Ralvario.Kangaroo.Sync.Repository
{
    /// <summary>
    /// Lists the files of the current database with their size in gigabytes.
    /// </summary>
    public class DataBaseSpaceRepository : AbstractRepository, IDataBaseSpaceRepository
    {
        public IEnumerable<DataBaseSpace> ListDBFileSpace()
        {
            using (IDbConnection conn = GetDbConnection())
            {
                // The cast to decimal comes before the arithmetic, so the int page count is not
                // cut by integer division: 131072 pages give 131072*8 = 1048576 KB, then 1024 MB,
                // then 1 GB.
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.SqlServer)
                {
                    // size counts 8 KB pages.
                    return conn.Query<DataBaseSpace>("select name as LogFileName, physical_name as FilePath, CAST(size AS decimal(20,4))*8/1024/1024 as FileSize from sys.database_files");
                }
                if (StaticConfig.Settings.DatabaseType == DatabaseTypeEnum.Sqlite)
                {
                    // An in-memory or temporary database has no file and is left out.
                    var list = new List<DataBaseSpace>();
                    foreach (var row in conn.Query("select name, file from pragma_database_list"))
                    {
                        string file = row.file;
                        if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        {
                            // Bytes are divided by 1024 three times in decimal, so 536870912 bytes
                            // give 0.5 GB.
                            list.Add(new DataBaseSpace { LogFileName = row.name, FilePath = file, FileSize = new FileInfo(file).Length / 1024m / 1024m / 1024m });
                        }
                    }
                    return list;
                }
                return new List<DataBaseSpace>();
            }
        }
    }
}
