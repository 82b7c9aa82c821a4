/*
 * Adds the same ten columns to either a SQL Server or a SQLite database: two bit flags on
 * InstructionLinkGroup and its back_ and pre_ tables, an int SyncFlag on OnlineOrderReceiver, and
 * an int DefaultPriceKind on InstructionLink and its pre_ and back_ tables. GetCurrentVersion
 * returns the decimal version this migration is tagged with. GetSqlServerSql returns guarded T-SQL
 * strings. GetSqliteSql returns UpdateDbScript objects that carry the table and column names next
 * to the raw statement. The two lists match entry for entry and in the same order; they differ
 * only in column type and in where the existence check lives.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_12 : ISqlMigration
    {
        /// <summary>
        /// Returns the version value this migration is known by. It is a decimal literal, so
        /// comparing or ordering it against other migrations' values is exact, with no
        /// floating-point rounding.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 209.60m;
        }

        /// <summary>
        /// Builds ten T-SQL batches that can be rerun. Each batch looks the column up in
        /// INFORMATION_SCHEMA.COLUMNS before running ALTER TABLE, so running the list again on a
        /// database that already has the column adds nothing instead of raising a duplicate-column
        /// error.
        /// </summary>
        public IList<String> GetSqlServerSql()
        {
            List<string> list = new List<string>( );

            // The new column is NOT NULL with DEFAULT 0, so SQL Server fills every existing row
            // with 0 while adding it. Without the default, the ALTER would fail on a table that
            // already has rows.
            String sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'InstructionLinkGroup' AND [COLUMN_NAME] = 'PosSupportsQuantityLimit'  ) 
BEGIN 
ALTER TABLE [dbo].[InstructionLinkGroup] ADD [PosSupportsQuantityLimit] bit DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'InstructionLinkGroup' AND [COLUMN_NAME] = 'PosSupportsDefaultSelection'  ) 
BEGIN 
ALTER TABLE [dbo].[InstructionLinkGroup] ADD [PosSupportsDefaultSelection] bit DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            // The back_ table gets the two flags in the opposite order to the main table. Each
            // statement stands alone, so the order within one table does not change the result.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_InstructionLinkGroup' AND [COLUMN_NAME] = 'PosSupportsDefaultSelection'  ) 
BEGIN 
ALTER TABLE [dbo].[back_InstructionLinkGroup] ADD [PosSupportsDefaultSelection] bit DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_InstructionLinkGroup' AND [COLUMN_NAME] = 'PosSupportsQuantityLimit'  ) 
BEGIN 
ALTER TABLE [dbo].[back_InstructionLinkGroup] ADD [PosSupportsQuantityLimit] bit DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_InstructionLinkGroup' AND [COLUMN_NAME] = 'PosSupportsQuantityLimit'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_InstructionLinkGroup] ADD [PosSupportsQuantityLimit] bit DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_InstructionLinkGroup' AND [COLUMN_NAME] = 'PosSupportsDefaultSelection'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_InstructionLinkGroup] ADD [PosSupportsDefaultSelection] bit DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            // SyncFlag is int rather than bit, so it can hold values other than 0 and 1; existing
            // rows start at 0.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OnlineOrderReceiver' AND [COLUMN_NAME] = 'SyncFlag'  ) 
BEGIN 
ALTER TABLE [dbo].[OnlineOrderReceiver] ADD [SyncFlag] int DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            // DefaultPriceKind is added to the pre_, main and back_ InstructionLink tables with
            // the same int definition, so all three tables end up with identical columns for it.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'pre_InstructionLink' AND [COLUMN_NAME] = 'DefaultPriceKind'  ) 
BEGIN 
ALTER TABLE [dbo].[pre_InstructionLink] ADD [DefaultPriceKind] int DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'InstructionLink' AND [COLUMN_NAME] = 'DefaultPriceKind'  ) 
BEGIN 
ALTER TABLE [dbo].[InstructionLink] ADD [DefaultPriceKind] int DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'back_InstructionLink' AND [COLUMN_NAME] = 'DefaultPriceKind'  ) 
BEGIN 
ALTER TABLE [dbo].[back_InstructionLink] ADD [DefaultPriceKind] int DEFAULT 0 NOT NULL;
END;
";

            list.Add( sql );


            return list;
        }

        /// <summary>
        /// Returns the SQLite forms of the same ten changes. SQLite has no bit type, so the flags
        /// become INTEGER. SQLite's ALTER TABLE ADD COLUMN accepts NOT NULL only when a non-null
        /// default is given, and DEFAULT 0 supplies it. The SQL text has no existence check of its
        /// own; the table and column names are passed to the UpdateDbScript constructor beside it.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql( )
        {
            var result = new List<UpdateDbScript>( );

            var script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"InstructionLinkGroup" ,"PosSupportsQuantityLimit" )
            {
                script = @"
ALTER table InstructionLinkGroup add COLUMN PosSupportsQuantityLimit INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"InstructionLinkGroup" ,"PosSupportsDefaultSelection" )
            {
                script = @"
ALTER table InstructionLinkGroup add COLUMN PosSupportsDefaultSelection INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"back_InstructionLinkGroup" ,"PosSupportsDefaultSelection" )
            {
                script = @"
ALTER table back_InstructionLinkGroup add COLUMN PosSupportsDefaultSelection INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"back_InstructionLinkGroup" ,"PosSupportsQuantityLimit" )
            {
                script = @"
ALTER table back_InstructionLinkGroup add COLUMN PosSupportsQuantityLimit INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"pre_InstructionLinkGroup" ,"PosSupportsQuantityLimit" )
            {
                script = @"
ALTER table pre_InstructionLinkGroup add COLUMN PosSupportsQuantityLimit INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"pre_InstructionLinkGroup" ,"PosSupportsDefaultSelection" )
            {
                script = @"
ALTER table pre_InstructionLinkGroup add COLUMN PosSupportsDefaultSelection INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            // SyncFlag stays INTEGER DEFAULT 0 here as well, so a migrated SQLite row and a
            // migrated SQL Server row both start at 0.
            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"OnlineOrderReceiver" ,"SyncFlag" )
            {
                script = @"
ALTER table OnlineOrderReceiver add COLUMN SyncFlag INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            // The three DefaultPriceKind entries follow the same pre_, main, back_ order as the
            // SQL Server list.
            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"pre_InstructionLink" ,"DefaultPriceKind" )
            {
                script = @"
ALTER table pre_InstructionLink add COLUMN DefaultPriceKind INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"InstructionLink" ,"DefaultPriceKind" )
            {
                script = @"
ALTER table InstructionLink add COLUMN DefaultPriceKind INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"back_InstructionLink" ,"DefaultPriceKind" )
            {
                script = @"
ALTER table back_InstructionLink add COLUMN DefaultPriceKind INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            return result;
        }

    }
}
