/*
 * Rewrites the existing OrderH trigger once, so that inserts and updates on OrderH queue change
 * records in SyncChangeDataTable. A sysparameter marker row guards the step: the ALTER runs only
 * while that marker is missing. The marker is inserted in the same block, so later runs skip the
 * step. ALTER TRIGGER needs tr_orderh_online_data_trigger to exist already.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00;



public class SqlMigrationV01_00_16_Reservation : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        // As a decimal, 100.1611 sorts below 100.17.
        return 100.1611M;
    }
    public IList<string> GetSqlServerSql()
    {
        return new List<string>() { InitialSql() };
    }

    /// <summary>
    /// The rewritten trigger returns at once when the statement touched no rows. Otherwise it
    /// writes up to two rows per order. It writes BusType 2 when OnlineOrderReceiver holds a
    /// non-empty OnlineOrderId for that OrderNo, and BusType 1 when BookingNo is not null, not
    /// empty and not the text 'NULL'. An order matching both gets both rows, each with Status 0 and
    /// OptionType 'UPDATE'.
    /// </summary>
    private string  InitialSql()
    {
        // ALTER TRIGGER must be the first statement in its batch, so it runs through EXEC; quotes
        // inside are doubled for that string. The trigger reads every row from inserted, so a
        // multi-row insert or update queues each order.
        return @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='tr_orderh_online_data_trigger_modify' and ParamType=0 ) 
	BEGIN 
	insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('tr_orderh_online_data_trigger_modify','false','',0,'')
	EXEC('
ALTER TRIGGER [dbo].[tr_orderh_online_data_trigger]
ON [dbo].[OrderH]
                    FOR INSERT,UPDATE
                    AS
                    IF @@ROWCOUNT = 0
                        RETURN

                    SET NOCOUNT ON 
	                    DECLARE 
	                    @insertId nvarchar(32),
	                    @table_name nvarchar(100),
	                    @InsertOnlineOrderId nvarchar(20),
	                    @bookNo nvarchar(100)
	                    
	                    set @table_name=''OrderH''
	                    
	                    SELECT @insertId=OrderNo,@bookNo=BookingNo FROM inserted
	                    SELECT @InsertOnlineOrderId=OnlineOrderId from OnlineOrderReceiver where orderno=@insertId
	                    
		BEGIN
			INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) 
			SELECT @table_name, i.OrderNo,2,0,''UPDATE'', '''', GETDATE() FROM inserted i
			WHERE i.OrderNo is not null and i.OrderNo != '''' and EXISTS (SELECT 1 FROM OnlineOrderReceiver r WHERE r.orderno=i.OrderNo and r.OnlineOrderId is not null and r.OnlineOrderId != '''')
		END

		BEGIN
			INSERT INTO dbo.SyncChangeDataTable(TableName, TableBusNo, BusType, Status, OptionType, ExtensionJson, CreateAt) 
			SELECT @table_name, i.OrderNo,1,0,''UPDATE'', '''', GETDATE() FROM inserted i
			WHERE i.OrderNo is not null and i.OrderNo != '''' and i.BookingNo is not null and i.BookingNo != '''' and i.BookingNo != ''NULL''
		END')
END;
";
    }


}
