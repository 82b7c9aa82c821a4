/*
 * Declares migration 206.08 for SQL Server, which creates the OnlineOrderReceiver table and two
 * triggers that queue OrderH and OrderI changes into SyncChangeDataTable. All three objects sit in
 * one string and each is guarded by a sysobjects lookup, so an existing table or trigger of the
 * same name is left untouched. The triggers queue rows only for orders whose OrderNo has a
 * receiver row with a non-empty OnlineOrderId, so OnlineOrderReceiver decides which orders are
 * tracked; SyncChangeDataTable must already exist.
 */
using System.Collections.Generic;
using Ralvario.Quokka.DataModel;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_06_02 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            //每一个发布的版本控制 一个连续的小数点两位小数
            return (decimal)206.08;
        }

        public IList<string> GetSqlServerSql()
        {
            // The primary key covers BuzId alone, so the table holds at most one row per BuzId.
            // Each trigger is created through EXEC because CREATE TRIGGER must start its own
            // batch; inside the EXEC text quotes are doubled, so '''' becomes an empty string. IF
            // @@ROWCOUNT = 0 comes before SET NOCOUNT ON because SET statements reset @@ROWCOUNT.
            var result = new List<string>();

            //online receiver
            var sql = @" 
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[OnlineOrderReceiver]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[OnlineOrderReceiver](
		[BuzId] [bigint] not null default 1,
		[OnlineOrderId] [nvarchar](50) NOT NULL,
		[OrderNo] [nvarchar](50) NOT NULL,
		[CreateAt] [datetime] NOT NULL,
		 CONSTRAINT [PK_OnlineOrderReceiver] PRIMARY KEY CLUSTERED 
		(
			[BuzId] ASC
		)
	)
end

if NOT exists (select   *   from   dbo.sysobjects   where   id   =   object_id(N'[dbo].[tr_orderh_online_data_trigger]')   and   OBJECTPROPERTY(id,   N'IsTrigger')   =   1)  
begin
EXEC('CREATE TRIGGER [dbo].[tr_orderh_online_data_trigger]
ON [dbo].[OrderH]
                    FOR INSERT,UPDATE
                    AS
                    IF @@ROWCOUNT = 0
                        RETURN

                    SET NOCOUNT ON 
	                    DECLARE 
	                    @insertId nvarchar(32),
	                    @table_name nvarchar(100),
	                    @InsertOnlineOrderId nvarchar(20)
	                    
	                    set @table_name=''OrderH''
	                    
	                    SELECT @insertId=OrderNo FROM inserted
	                    SELECT @InsertOnlineOrderId=OnlineOrderId from OnlineOrderReceiver where orderno=@insertId
	                    
		IF EXISTS (SELECT 1 FROM inserted)
		BEGIN
			INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) 
			SELECT DISTINCT @table_name, i.OrderNo,2,0,''UPDATE'', '''', GETDATE() FROM inserted i WHERE i.OrderNo != '''' AND EXISTS (SELECT 1 FROM OnlineOrderReceiver r WHERE r.orderno=i.OrderNo AND r.OnlineOrderId != '''')
		END
')
end


if NOT exists (select   *   from   dbo.sysobjects   where   id   =   object_id(N'[dbo].[tr_orderi_online_data_trigger]')   and   OBJECTPROPERTY(id,   N'IsTrigger')   =   1)  
begin
EXEC('
CREATE TRIGGER [dbo].[tr_orderi_online_data_trigger]
                    ON [dbo].[Orderi]
                    FOR INSERT, UPDATE
                    AS
                    IF @@ROWCOUNT = 0
                        RETURN

                    SET NOCOUNT ON 
	                    DECLARE 
	                    @insertId nvarchar(32),
	                    @deletedId nvarchar(32),
	                    @table_name nvarchar(100),
	                    @OperateType nvarchar(10),
	                    @KeyIndex nvarchar(32),
	                    @InsertOnlineOrderId nvarchar(20)
	                    
	                    set @table_name=''OrderI''
	                    
	                    SELECT @insertId=OrderNo FROM inserted
	                    SELECT @deletedId=OrderNo from deleted
	                    
	                    print (@insertId)
	                    print (@deletedId)
	                    
	                    IF NOT EXISTS (SELECT 1 FROM deleted)
	                    BEGIN
	                    set @KeyIndex=@insertId
	                    set @OperateType=''insert''
	                    SELECT @InsertOnlineOrderId=OnlineOrderId from OnlineOrderReceiver where orderno=@insertId
	                    END
	                    if EXISTS (SELECT 1 FROM deleted)
	                    BEGIN
	                    set @KeyIndex=@insertId
	                    set @OperateType=''update''
	                    SELECT @InsertOnlineOrderId=OnlineOrderId from OnlineOrderReceiver where orderno=@insertId
	                    END
	                  
		IF @OperateType is not null
		BEGIN
			if @OperateType=''insert'' 
			begin
			INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) 
			SELECT DISTINCT @table_name, i.OrderNo,2,0,''INSERT'', '''', GETDATE() FROM inserted i WHERE i.OrderNo != '''' AND EXISTS (SELECT 1 FROM OnlineOrderReceiver r WHERE r.orderno=i.OrderNo AND r.OnlineOrderId != '''')
			end
			if @OperateType=''update''
			begin
			INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) 
			SELECT DISTINCT @table_name, i.OrderNo,2,0,''UPDATE'', '''', GETDATE() FROM inserted i WHERE i.OrderNo != '''' AND EXISTS (SELECT 1 FROM OnlineOrderReceiver r WHERE r.orderno=i.OrderNo AND r.OnlineOrderId != '''')
			end
		END')
end

";
            // Worked case: an UPDATE touching three OrderI lines of one linked order finds rows in
            // deleted, so the OrderI trigger records a single 'UPDATE' row for that OrderNo thanks
            // to DISTINCT, with BusType 2 and Status 0; a fresh insert records 'INSERT'. The
            // OrderH trigger records 'UPDATE' for inserts and updates alike, and an order lacking
            // a non-empty OnlineOrderId in OnlineOrderReceiver produces no row.
            result.Add(sql);

            return result;
        }

       
    }


}
