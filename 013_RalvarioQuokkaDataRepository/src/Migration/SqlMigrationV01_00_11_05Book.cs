/*
 * Schema step for version 100.1105 that sets up change logging for bookings. GetSqlServerSql
 * returns two scripts in order: InitialBookingSQL creates SyncChangeDataTable and adds two
 * BookTable columns, then InitialTiggerSQL attaches triggers to BookTable that append rows to
 * SyncChangeDataTable. This order means the log table exists before any trigger writes to it. Each
 * object is created only when an existence check finds it missing.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration;

public class SqlMigrationV01_00_11_05Book : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.1105m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>()
        {
            InitialBookingSQL(), InitialTiggerSQL()
        };
    }

    private string InitialBookingSQL()
    {
        // SyncChangeDataTable fills BuzId itself through IDENTITY(1,1), so the triggers leave it
        // out of their INSERT column lists. Prepaid is nullable with a default, so rows already in
        // BookTable read NULL, while new rows that omit it get 0.
        var sql = @" 
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[SyncChangeDataTable]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin

	CREATE TABLE [dbo].[SyncChangeDataTable] (
	  [BuzId] bigint NOT NULL IDENTITY (1, 1),
	  [TableName] nvarchar(100) COLLATE Chinese_PRC_CI_AS  NULL,
	  [TableBusNo] nvarchar(50) COLLATE Chinese_PRC_CI_AS  NULL,
	  [BusType] smallint  NULL,
	  [Status] smallint  NULL,
	  [OptionType] nvarchar(10) COLLATE Chinese_PRC_CI_AS  NULL,
	  [CreateAt] datetime  NULL,
	  [ExtensionJson] ntext COLLATE Chinese_PRC_CI_AS  NULL,
	  CONSTRAINT [PK_SysChangeDataTable_BuzId_SS] PRIMARY KEY CLUSTERED ([BuzId] ASC)

	)	
end



IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'BookTable' AND[COLUMN_NAME] = 'ThirdBusId')
BEGIN
	ALTER TABLE[dbo].[BookTable] add[ThirdBusId] nvarchar(50)
END



IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'BookTable' AND[COLUMN_NAME] = 'Prepaid')
BEGIN
	ALTER TABLE[dbo].[BookTable] add[Prepaid] decimal(20,2) DEFAULT ((0))
END




";

        return sql;
    }

    /// <summary>
    /// The insert trigger logs one INSERT row per inserted booking, with TableBusNo holding
    /// BookingNo cast to nvarchar.
    /// </summary>
    private string InitialTiggerSQL()
    {
        // CREATE TRIGGER must be the first statement in its batch, so each trigger is passed as a
        // string to EXEC inside the existence check, with its quotes doubled in that literal. The
        // update/delete trigger joins deleted to inserted on BookingNo. If any tracked column
        // differs, it logs an UPDATE row for every row in deleted. When no row pairs up, as on a
        // DELETE or an update that changes BookingNo, it logs a DELETE row for each old row. A !=
        // comparison with NULL is not true, so a change to or from NULL alone logs nothing.
        var sql = @" 
 if NOT exists (select   *   from   dbo.sysobjects   where   id   =   object_id(N'[dbo].[tr_sync_trigger_changedata]')   and   OBJECTPROPERTY(id,   N'IsTrigger')   =   1)  
begin
EXEC('
CREATE TRIGGER [dbo].[tr_sync_trigger_changedata] ON [dbo].[BookTable] 
WITH EXECUTE AS CALLER 
FOR UPDATE, DELETE 
AS 
IF @@ROWCOUNT = 0 
         RETURN                  
BEGIN 
     DECLARE  @afterTable nvarchar(100), 
   @beforeTable nvarchar(100),
   @json nvarchar(100)
 
    
  
   SET @json = ''''
   select @afterTable = TableNo from deleted
   select @beforeTable = TableNo from inserted

 if   exists(
 select 1  from deleted AA
 INNER JOIN inserted BB
 on AA.BookingNo = BB.BookingNo where AA.TableNo != BB.TableNo or AA.BookingDate != BB.BookingDate or AA.ExpireTime != BB.ExpireTime or AA.Address != BB.Address or AA.Persons != BB.Persons or AA.Arrived != BB.Arrived)
  begin
    INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) SELECT ''BookTable'', cast(BookingNo as nvarchar),1,0,''UPDATE'', @json, GETDATE() FROM deleted
  end 

 if  not exists(
 select 1  from deleted AA
 INNER JOIN inserted BB on AA.BookingNo = BB.BookingNo)
  begin
    INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, CreateAt) SELECT ''BookTable'', cast(BookingNo as nvarchar),1,0,''DELETE'', GETDATE() FROM deleted
  end 
END')
end



 if NOT exists (select   *   from   dbo.sysobjects   where   id   =   object_id(N'[dbo].[tr_sync_trigger_changedata_insert]')   and   OBJECTPROPERTY(id,   N'IsTrigger')   =   1)  
begin
EXEC('

CREATE TRIGGER [dbo].[tr_sync_trigger_changedata_insert]
ON [dbo].[BookTable]
WITH EXECUTE AS CALLER
FOR INSERT
AS
IF @@ROWCOUNT = 0
         RETURN            

         
BEGIN
    
 	
	 begin
 
	  INSERT INTO dbo.SyncChangeDataTable (TableName,TableBusNo,BusType,Status,OptionType,ExtensionJson,CreateAt)     SELECT ''BookTable'', cast(BookingNo as nvarchar),1,0,''INSERT'','''',GETDATE() FROM inserted
	 end 

END
')
end
";
        return sql;
    }
}
