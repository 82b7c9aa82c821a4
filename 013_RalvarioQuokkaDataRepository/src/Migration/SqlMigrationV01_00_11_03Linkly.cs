/*
 * Schema step for version 100.1103 that returns one script. It adds terminal identifier and
 * credential columns to EftMachinePair, a session id to EftTransactionActive, and another to
 * ChannelPaymentActivity. Each add is skipped when INFORMATION_SCHEMA.COLUMNS already lists the
 * column, so the script can be rerun.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_11_03Linkly : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.1103m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>()
        {
            InitialEFTPOSLinklySQL()
        };
    }

    private string InitialEFTPOSLinklySQL()
    {
        // The indentation and blank lines inside the verbatim string are only whitespace to SQL
        // Server. Password is handled twice: the first block adds it as nvarchar(200) when it is
        // missing, and the second runs ALTER COLUMN whenever the column exists. As a result, a
        // database that already had Password at another length ends at nvarchar(200). Both tables
        // altered here come from earlier steps, so this script needs those steps to have run
        // first.
        var sql = @"
        IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'LinklyPosId' )
        BEGIN
        	ALTER TABLE [dbo].[EftMachinePair] add [LinklyPosId] nvarchar(50)
        END

        IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'LinklyPosVendorId' )
        BEGIN
        	ALTER TABLE [dbo].[EftMachinePair] add [LinklyPosVendorId] nvarchar(50)
        END


        IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'Username' )
        BEGIN
        	ALTER TABLE [dbo].[EftMachinePair] add [Username] nvarchar(20)
        END
        IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'Password' )
        BEGIN
        	ALTER TABLE [dbo].[EftMachinePair] add [Password] nvarchar(200)
        END

		IF  EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'EftMachinePair' AND [COLUMN_NAME] = 'Password' )
        BEGIN
        	ALTER TABLE [dbo].[EftMachinePair] ALTER COLUMN  [Password] nvarchar(200)
        END

        IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'EftTransactionActive' AND [COLUMN_NAME] = 'LinklySessionId' )
        BEGIN
        	ALTER TABLE [dbo].[EftTransactionActive] add [LinklySessionId] nvarchar(50)
        END

        IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
        				WHERE   [TABLE_NAME] = 'ChannelPaymentActivity' AND [COLUMN_NAME] = 'SessionId' )
        BEGIN
        	ALTER TABLE [dbo].[ChannelPaymentActivity] add [SessionId] nvarchar(50)
        END



        ";
        return sql;
    }
}
