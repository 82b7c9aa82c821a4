/*
 * Schema step for version 100.1101 that returns one script. It adds an OrderNo column to
 * EftTransactionActive and drops five payment-terminal tables when they exist.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_11_01EFT : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.1101m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>
        {
            InitialEFTPOSFix20201127SQL()
        };
    }

    private string InitialEFTPOSFix20201127SQL()
    {
        // The OrderNo add needs EftTransactionActive, which the 100.08 step creates. Each DROP
        // TABLE is wrapped in a sysobjects check limited to user tables, so a database that never
        // had one of them, or a second run, passes through without error. Dropping a table also
        // removes every row stored in it.
        var sql = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'EftTransactionActive' AND[COLUMN_NAME] = 'OrderNo')
BEGIN
	ALTER TABLE[EftTransactionActive] add[OrderNo] nvarchar(10)
END

if exists (select * from sysobjects where id = object_id(N'[TyroMachinePair]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	drop table TyroMachinePair
end
if exists (select * from sysobjects where id = object_id(N'[TyroReceipt]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	drop table TyroReceipt
end
if exists (select * from sysobjects where id = object_id(N'[TyroMerReceipt]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	drop table TyroMerReceipt
end
if exists (select * from sysobjects where id = object_id(N'[TyroTransactionData]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	drop table TyroTransactionData
end
if exists (select * from sysobjects where id = object_id(N'[TyroTransactionActive]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	drop table TyroTransactionActive
end

";
        return sql;
    }
}
