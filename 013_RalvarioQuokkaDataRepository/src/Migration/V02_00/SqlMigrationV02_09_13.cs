/*
 * Adds an int LinkEFTPOSType2 to Profile and an int Seq to four Eft tables on both SQL Server and
 * SQLite. On SQL Server only, it also redefines CashDeclaration.Reason. Each SQL Server batch is
 * guarded by a lookup in INFORMATION_SCHEMA.COLUMNS, so it can be rerun. The SQLite entries are
 * UpdateDbScript objects tagged AddColumn, with the table and column names passed beside the
 * statement.
 */
using System;
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_09_13 : ISqlMigration
    {
        /// <summary>
        /// Returns this migration's decimal version tag; as a decimal literal it compares exactly.
        /// </summary>
        public decimal GetCurrentVersion()
        {
            return 209.61m;
        }

        public IList<String> GetSqlServerSql()
        {
            List<string> list = new List<string>( );

            #region profile

            String sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'Profile' AND [COLUMN_NAME] = 'LinkEFTPOSType2'  ) 
BEGIN 
ALTER TABLE [dbo].[Profile] ADD [LinkEFTPOSType2] int NOT NULL Default 0;
END;
";
            list.Add( sql );

            #endregion

            #region EftMachinePair add column Seq

            // Seq defaults to 1, not 0, on EftMachinePair, EftMerReceipt, EftTransactionActive and
            // EftLog, so every row already present reads Seq = 1 once the column is added.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'Seq'  ) 
BEGIN 
ALTER TABLE [dbo].[EftMachinePair] ADD [Seq] int NOT NULL Default 1;
END;
";
            list.Add( sql );

            #endregion

            #region EftMerReceipt add column Seq

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftMerReceipt' AND [COLUMN_NAME] = 'Seq'  ) 
BEGIN 
ALTER TABLE [dbo].[EftMerReceipt] ADD [Seq] int NOT NULL Default 1;
END;
";
            list.Add( sql );

            #endregion

            #region EftTransactionActive

            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftTransactionActive' AND [COLUMN_NAME] = 'Seq'  ) 
BEGIN 
ALTER TABLE [dbo].[EftTransactionActive] ADD [Seq] int NOT NULL Default 1;
END;
";
            list.Add( sql );

            #endregion

            #region EftLog
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'EftLog' AND [COLUMN_NAME] = 'Seq'  ) 
BEGIN 
ALTER TABLE [dbo].[EftLog] ADD [Seq] int NOT NULL Default 1;
END;
";
            list.Add( sql );

            #endregion

            #region CashDeclaration

            // Unlike the other guards, this one also tests character_maximum_length = 300. Once
            // Reason is nvarchar(300) the check finds it and the ALTER is skipped; any other
            // length makes it run. The ALTER states the collation and NULL explicitly because
            // ALTER COLUMN replaces the column's whole definition.
            sql = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                                WHERE   [TABLE_NAME] = 'CashDeclaration' AND [COLUMN_NAME] = 'Reason' AND character_maximum_length = 300 ) 
BEGIN 
        ALTER TABLE [dbo].[CashDeclaration] ALTER COLUMN [Reason] nvarchar(300) COLLATE SQL_Latin1_General_CP1_CI_AS NULL
;
END;
";
            list.Add( sql );

            #endregion

            return list;
        }

        /// <summary>
        /// Returns five SQLite add-column scripts in the same order as the first five SQL Server
        /// batches. INTEGER is used for int, and the defaults of 0 and 1 match, so migrated rows
        /// start with the same values on either database.
        /// </summary>
        public IList<UpdateDbScript> GetSqliteSql( )
        {
            var result = new List<UpdateDbScript>( );

            #region Profile

            var script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"Profile" ,"LinkEFTPOSType2" )
            {
                script = @"
ALTER table Profile add COLUMN LinkEFTPOSType2 INTEGER DEFAULT 0 NOT NULL;
"
            };

            result.Add( script );

            #endregion

            #region EftMachinePair add column Seq

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"EftMachinePair" ,"Seq" )
            {
                script = @"
ALTER table EftMachinePair add COLUMN Seq INTEGER DEFAULT 1 NOT NULL;
"
            };

            result.Add( script );

            #endregion

            #region EftMerReceipt add column Seq

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"EftMerReceipt" ,"Seq" )
            {
                script = @"
ALTER table EftMerReceipt add COLUMN Seq INTEGER DEFAULT 1 NOT NULL;
"
            };

            result.Add( script );

            #endregion

            #region EftTransactionActive

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"EftTransactionActive" ,"Seq" )
            {
                script = @"
ALTER table EftTransactionActive add COLUMN Seq INTEGER DEFAULT 1 NOT NULL;
"
            };

            result.Add( script );

            #endregion

            #region EftLog

            script = new UpdateDbScript( DBScriptTypeEnum.AddColumn ,"EftLog" ,"Seq" )
            {
                script = @"
ALTER table EftLog add COLUMN Seq INTEGER DEFAULT 1 NOT NULL;
"
            };

            result.Add( script );

            #endregion

            return result;
        }
    }
}
