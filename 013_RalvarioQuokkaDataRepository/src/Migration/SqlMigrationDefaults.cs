#if NETFRAMEWORK
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    /// <summary>
    /// net48 has no default interface members, so there ISqlMigration leaves out GetMySqlSql,
    /// GetSqliteSql and GetSqlServerUpdateScript: these call the migration's own public method of
    /// that name, or return null when it has none, as the interface's default bodies do.
    /// </summary>
    public static class SqlMigrationDefaults
    {
        public static IList<string> GetMySqlSql(this ISqlMigration migration)
        {
            return (IList<string>)Call(migration, nameof(GetMySqlSql));
        }

        public static IList<UpdateDbScript> GetSqliteSql(this ISqlMigration migration)
        {
            return (IList<UpdateDbScript>)Call(migration, nameof(GetSqliteSql));
        }

        public static IList<UpdateDbScript> GetSqlServerUpdateScript(this ISqlMigration migration)
        {
            return (IList<UpdateDbScript>)Call(migration, nameof(GetSqlServerUpdateScript));
        }

        private static object Call(ISqlMigration migration, string name)
        {
            return migration.GetType().GetMethod(name, Type.EmptyTypes)?.Invoke(migration, null);
        }
    }
}
#endif
