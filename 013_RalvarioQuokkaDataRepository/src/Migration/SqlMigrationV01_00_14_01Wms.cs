/*
 * Declares migration step 100.1401, which adds BuzUpdateAt to orderh and orderi and CreateAt to
 * cancelsaleshead, then fills them for existing rows. GetSqlServerSql returns the script from
 * Initial101401 as its one element.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration
{
    public class SqlMigrationV01_00_14_01Wms : ISqlMigration
    {

        public decimal GetCurrentVersion()
        {
            // As a decimal, 100.1401 is greater than the 100.14 of V01_00_14, so any numeric
            // ordering puts it after that step. Its script updates the orderi.CreateAt column that
            // step adds.
            return 100.1401m;
        }

        public IList<string> GetSqlServerSql()
        {
            return new List<string>
            {
                Initial101401()
            };
        }

        private string Initial101401()
        {
            // The orderh block must run before the orderi block, because item values take the
            // later of the header BuzUpdateAt and the item CreateAt; a header value that is NULL
            // or earlier than the item gives CreateAt. A header with a NULL check-out time falls
            // back to OrderDate. The orderi.CreateAt backfill from the header OrderDate runs first
            // so the case has a value to compare. Items with no matching header keep NULL because
            // of the inner join.
            return
@"


IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderh' AND [COLUMN_NAME] = 'BuzUpdateAt' ) 
BEGIN 
	ALTER TABLE [dbo].[orderh] add [BuzUpdateAt] datetime null
	-- 第一次做兼容
	exec('update orderh set BuzUpdateAt=isnull(CheckoutCompleteTime,OrderDate) where BuzUpdateAt is null');
	
END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'orderi' AND [COLUMN_NAME] = 'BuzUpdateAt' ) 
BEGIN 
	ALTER TABLE [dbo].[orderi] add [BuzUpdateAt] datetime null
	
	-- 第一次做兼容
	exec('update orderi set orderi.CreateAt=orderh.OrderDate FROM orderi inner join orderh on orderi.OrderNo=orderh.OrderNo where orderi.CreateAt is null');
	exec('update orderi set orderi.BuzUpdateAt=case when orderh.BuzUpdateAt is null or orderh.BuzUpdateAt<orderi.CreateAt then orderi.CreateAt else orderh.BuzUpdateAt end  FROM orderi inner join orderh on orderi.OrderNo=orderh.OrderNo where orderi.BuzUpdateAt is null');

END

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'cancelsaleshead' AND [COLUMN_NAME] = 'CreateAt' ) 
BEGIN 
	ALTER TABLE [dbo].[cancelsaleshead] add [CreateAt] datetime null
	-- 第一次做兼容
	exec('update cancelsaleshead set CreateAt=OrderDate where CreateAt is null')
END

";
        }
    }
}
