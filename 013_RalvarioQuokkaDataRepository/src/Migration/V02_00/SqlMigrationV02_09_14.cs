/*
 * Registers a Menu row whose FieldName is ReportWithoutCashDeclaration and adds a column of the
 * same name to AccessMenu, on both SQL Server and SQLite. On SQL Server each step carries its own
 * guard in the T-SQL. On SQLite the insert is a ConditionUpdate whose guard is a count query
 * passed in separately.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_14 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 209.65m;
        }

        public IList<string> GetSqlServerSql()
        {
            var list = new List<string>();

            // The not-exists check keeps one Menu row per FieldName when the batch runs more than
            // once.
            var sql = @"
if not exists(select 1 from menu where FieldName = 'ReportWithoutCashDeclaration')
begin
	insert into Menu(MenuName,FieldName) values('Daily report without cash declaration','ReportWithoutCashDeclaration')
end;
";
            list.Add( sql );

            // The NOT NULL column has a default of 0, so every existing AccessMenu row reads 0 for
            // it after the ALTER.
            sql = @"IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'AccessMenu' AND [COLUMN_NAME] = 'ReportWithoutCashDeclaration' ) 
BEGIN 
	ALTER TABLE [dbo].[AccessMenu] add ReportWithoutCashDeclaration bit not null default(0)
END;";

            list.Add( sql );

            return list;
        }

        public IList<UpdateDbScript> GetSqliteSql( )
        {
            var list = new List<UpdateDbScript>( );

            var upDate = new UpdateDbScript( DBScriptTypeEnum.ConditionUpdate ,"menu" ,"" );

            // The condition counts Menu rows that already carry this FieldName. With
            // CheckCountBiggerThanZero set to false, it is paired with the insert in the place of
            // the SQL Server not-exists test.
            upDate.conditionUpdateScripts = new ConditionUpdateScript()
            {
                excuteScript = @"insert into Menu(MenuName,FieldName) values('Daily report without cash declaration','ReportWithoutCashDeclaration')" ,
                conditions = new List<ConditionItem>()
                {
                    new ConditionItem(){CheckCountBiggerThanZero = false, Condition = " select count(*) from menu where FieldName = 'ReportWithoutCashDeclaration' "}
                }
            };

            list.Add( upDate );

            // The AccessMenu statement has no guard in its text; the table and column names passed
            // to the constructor go with it.
            var script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"AccessMenu" ,"ReportWithoutCashDeclaration" )
            {
                script = @"
ALTER TABLE AccessMenu add COLUMN ReportWithoutCashDeclaration INTEGER not null default 0"
            };

            list.Add( script );

            return list;
        }

    }
}
