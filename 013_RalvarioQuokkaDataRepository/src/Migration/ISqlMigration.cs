using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    /// <summary>
    /// One schema migration step, tagged with the version it brings the database to.
    /// </summary>
    public interface ISqlMigration
    {
        decimal GetCurrentVersion();
        IList<string> GetSqlServerSql();
#if !NETFRAMEWORK
        /// <summary>
        /// Default bodies return null, so an implementer can leave out databases it has no scripts
        /// for.
        /// </summary>
        IList<string> GetMySqlSql()
        {
            return null;
        }

        IList<UpdateDbScript> GetSqliteSql()
        {
            return null;
        }

        IList<UpdateDbScript> GetSqlServerUpdateScript() {

            return null;
        }
#endif

    }

    /// <summary>
    /// A script that runs depending on the result of its listed conditions.
    /// </summary>
    public class ConditionUpdateScript
    {
        public List<ConditionItem> conditions { get; set; }

        public string excuteScript { get; set; }
    }

    public class ConditionItem
    {
        public string Condition { get; set; }

        public Boolean PassCheck { get; set; }

        public Boolean CheckCountBiggerThanZero { get; set; }
    }

    public class ColumnInfo
    {
        public String name { get; set; }
        public int cid { get; set; }
        public String type { get; set; }
        public Boolean notnull { get; set; }
        public String dflt_value { get; set; }
        public Boolean pk { get; set; }
    }
}
