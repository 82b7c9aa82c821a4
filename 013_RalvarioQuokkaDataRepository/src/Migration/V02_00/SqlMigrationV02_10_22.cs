/*
 * Adds IsBuffetItem, a non-null flag defaulting to 0, and BuffetConditionSnapshot, a nullable
 * unbounded text column, to the order item table. Each dialect gets two separate scripts, so each
 * column is added or skipped on its own.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /**
     * 为 orderi 新增两列: IsBuffetItem / BuffetConditionSnapshot.
     */
    public class SqlMigrationV02_10_22 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 323.00m;
        }

        public IList<string> GetSqlServerSql()
        {
            // The guard joins syscolumns to sysobjects and keeps only xtype 'U', so the column
            // counts as already present only when a user table named orderi holds it.
            return new List<string>(){
                @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderi' and SC.name = 'IsBuffetItem')
begin
  ALTER TABLE [dbo].[orderi] ADD [IsBuffetItem] [bit] NOT NULL DEFAULT (0)
end
",
                @"
if not exists (
    select * from syscolumns SC inner join sysobjects SO on SC.id = SO.id
    where SO.xtype = 'U' and SO.name = 'orderi' and SC.name = 'BuffetConditionSnapshot')
begin
  ALTER TABLE [dbo].[orderi] ADD [BuffetConditionSnapshot] [nvarchar](max) NULL
end
",
            };
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> scripts = new List<UpdateDbScript>();

            UpdateDbScript isBuffet = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "IsBuffetItem");
            isBuffet.script = "ALTER table OrderI add COLUMN IsBuffetItem integer NOT NULL DEFAULT 0;";
            scripts.Add(isBuffet);

            UpdateDbScript snapshot = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderI", "BuffetConditionSnapshot");
            // No default is given, so existing rows read NULL in this column.
            snapshot.script = "ALTER table OrderI add COLUMN BuffetConditionSnapshot text;";
            scripts.Add(snapshot);

            return scripts;
        }
    }
}
