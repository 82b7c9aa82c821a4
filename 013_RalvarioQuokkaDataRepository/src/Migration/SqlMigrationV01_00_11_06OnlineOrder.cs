/*
 * Defines the migration at version 100.1106, which sets up change tracking for orders tied to an
 * online order. GetCurrentVersion supplies the version, and GetSqlServerSql wraps one SQL Server
 * script in a list. The script creates the OnlineOrderReceiver table, which links an OrderNo to an
 * OnlineOrderId. It adds triggers on OrderH and OrderI that write rows to SyncChangeDataTable, and
 * it adds three columns. Each step first checks whether its table, trigger or column exists, so a
 * second run leaves everything already in place as it is.
 */
using System.Collections.Generic;
using System.Linq;


namespace Ralvario.Quokka.Data.Repository.Migration
{
    /// <summary>
    /// Holds no state, and every call builds its values anew, so the methods can be called in any
    /// order and any number of times.
    /// </summary>
    public class SqlMigrationV01_00_11_06OnlineOrder : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // The decimal follows the digits of the class name, so V01_00_11_06 gives 100.1106.
            // Compared as decimals, it lies below the 100.1107 of SqlMigrationV01_00_11_07Basic.
            return 100.1106m;
        }

        /// <summary>
        /// Returns a new list on every call, so a caller can change the list without affecting
        /// later calls.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            // A single entry carries the whole script, so the table, both triggers and the column
            // changes are sent as one string.
            return new List<string>
            {
                InitialOnlineOrderSQL(),
            };
        }

        /// <summary>
        /// The OrderH trigger queues every affected OrderNo from inserted, so a multi-row insert or
        /// update queues all of the affected orders. Only orders with a non-empty OnlineOrderId in
        /// OnlineOrderReceiver are queued, always with UPDATE and BusType 2. The OrderI trigger
        /// calls an insert one that has inserted rows but no deleted rows. The trigger bodies go
        /// through EXEC because CREATE TRIGGER must be the first statement in its batch, and inside
        /// them quotes are doubled.
        /// </summary>
        private string InitialOnlineOrderSQL()
        {
            // BuzId is the clustered primary key and defaults to 1, so each receiver row after the
            // first must be given its own BuzId. A trigger that already exists is left untouched,
            // so a changed trigger body here does not reach databases that ran this script before.
            // In the OrderI trigger, DISTINCT gives one queue row per order per statement. For
            // example, inserting three OrderI lines of an order whose receiver row has an
            // OnlineOrderId queues one row with TableName OrderI, OptionType INSERT and Status 0.
            // The new NOT NULL columns take 0 in existing rows from their defaults.
            return @" 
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
			SELECT @table_name, i.OrderNo,2,0,''UPDATE'', '''', GETDATE()
			FROM inserted i
			WHERE i.OrderNo is not null and i.OrderNo != ''''
			and exists (SELECT 1 FROM OnlineOrderReceiver r where r.orderno=i.OrderNo and r.OnlineOrderId is not null and r.OnlineOrderId != '''')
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
			SELECT DISTINCT @table_name, i.OrderNo,2,0,''INSERT'', '''', GETDATE()
			FROM inserted i
			WHERE i.OrderNo is not null and i.OrderNo != ''''
			and exists (SELECT 1 FROM OnlineOrderReceiver r where r.orderno=i.OrderNo and r.OnlineOrderId is not null and r.OnlineOrderId != '''')
			end
			if @OperateType=''update''
			begin
			INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) 
			SELECT DISTINCT @table_name, i.OrderNo,2,0,''UPDATE'', '''', GETDATE()
			FROM inserted i
			WHERE i.OrderNo is not null and i.OrderNo != ''''
			and exists (SELECT 1 FROM OnlineOrderReceiver r where r.orderno=i.OrderNo and r.OnlineOrderId is not null and r.OnlineOrderId != '''')
			end
		END')
end

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'CancelSalesHead' AND[COLUMN_NAME] = 'SourceKind')
BEGIN
	ALTER TABLE[dbo].[CancelSalesHead] add[SourceKind] int not null default 0
END

IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'SubMenuLinkDetail' AND[COLUMN_NAME] = 'MultiPrice')
BEGIN
	ALTER TABLE[dbo].[SubMenuLinkDetail] add[MultiPrice] bit not null default 0
END


IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS
				WHERE[TABLE_NAME] = 'OrderH' AND[COLUMN_NAME] = 'DeliveryFee')
BEGIN
	ALTER TABLE[dbo].[OrderH] add[DeliveryFee]  decimal(20,2) not null default(0)
END
";
        }
    }
}
