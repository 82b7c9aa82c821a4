/*
 * Supplies schema version 207.26: it creates the TakingRecord and TakingDetail tables with their
 * indexes and adds CrmSeq to OrderH. In the SQL Server batches each table and its indexes sit
 * inside one if-not-exists block, so the indexes are created only together with a new table, and a
 * rerun does nothing. The SQLite entries create the same tables and indexes without a guard, plus
 * an AddColumn entry for CrmSeq.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    /// <summary>
    /// 营业统计表添加数据库脚本
    /// </summary>
    public class SqlMigrationV02_07_02 : ISqlMigration
    {
        public decimal GetCurrentVersion() => new decimal(20726, 0, 0, false, 2);
        public IList<string> GetSqlServerSql()
        {

            List<string> scriptList = new List<string>();

            // 营业统计记录表
            string script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[TakingRecord]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[TakingRecord] (
  [PID] int IDENTITY(1,1)  NOT NULL,
  [BatchID] int  NOT NULL,
  [StartTime] datetime   NOT NULL,
  [EndTime] datetime   NOT NULL,
  [TotalCountedAmount] float(53)  NOT NULL,
  [TotalRecordedAmount] float(53)  NOT NULL,
  [NumberOfSales] int  NOT NULL,
  [RefundNumber] int  NOT NULL,
  [RefundItemNumber] int  NOT NULL,
  [ItemAmount] float(53)  NOT NULL,
  [RefundAmount] float(53)  NOT NULL,
  [DiscountAmount] float(53)  NOT NULL,
  [SalesAmount] float(53)  NOT NULL,
  [SalesAverage] float(53)  NOT NULL,
  [Gst] float(53)  NOT NULL,
  [CreateAt] datetime DEFAULT (getdate()) NOT NULL,
  [CreateBy] nvarchar(50)   NOT NULL,
  [MachineID] nvarchar(50)   NOT NULL,
  CONSTRAINT [PK__TakingRe__C57755201C3D2329] PRIMARY KEY CLUSTERED ([PID])
ON [PRIMARY]
) 


CREATE NONCLUSTERED INDEX [idx_tr_bid]
ON [dbo].[TakingRecord] (
  [BatchID] ASC
)


CREATE NONCLUSTERED INDEX [idx_tr_et]
ON [dbo].[TakingRecord] (
  [EndTime] ASC
)

end
";
            scriptList.Add(script);

            // 营业统计详情表
            script = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[TakingDetail]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[TakingDetail] (
  [PID] int IDENTITY(1,1)   NOT NULL,
  [ID] int  NOT NULL,
  [BatchId] int  NOT NULL,
  [PayBy] nvarchar(50)  NOT NULL,
  [CountedAmount] float(53)  NOT NULL,
  [RecordedAmount] float(53)  NOT NULL,
  [DifferenceAmount] float(53)  NOT NULL,
  [PaymentCount] float(53)  NOT NULL,
  [RefundCount] float(53)  NOT NULL,
  [RefundAmount] float(53)  NOT NULL,
  [CreateAt] datetime DEFAULT (getdate())   NOT NULL,
  [CreateBy] nvarchar(50)  NOT NULL,
  CONSTRAINT [PK__TakingDe__C57755201960B67E] PRIMARY KEY CLUSTERED ([PID])
ON [PRIMARY]
)  

CREATE NONCLUSTERED INDEX [idx_td_bid]
ON [dbo].[TakingDetail] (
  [BatchId] ASC
)

end
";
            scriptList.Add(script);

            // 添加CrmSeq字段
            script = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'CrmSeq'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ADD [CrmSeq] int not NULL default 0
END;
";
            scriptList.Add(script);
            return scriptList;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            List<UpdateDbScript> list = new List<UpdateDbScript>();

            var updateScript = new UpdateDbScript(DBScriptTypeEnum.AddTable,"TakingRecord","");
            // Where an identifier is expected, SQLite reads a single-quoted name as that
            // identifier, so 'TakingRecord' names the table. StartTime, EndTime and CreateAt are
            // TEXT here, and CreateAt has no default, so SQLite inserts must supply it along with
            // the other NOT NULL columns.
            updateScript.script = @"
CREATE TABLE 'TakingRecord' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'BatchID' INTEGER NOT NULL,
  'StartTime' TEXT NOT NULL,
  'EndTime' TEXT NOT NULL,
  'TotalCountedAmount' real NOT NULL,
  'TotalRecordedAmount' real NOT NULL,
  'NumberOfSales' INTEGER NOT NULL,
  'RefundNumber' INTEGER NOT NULL,
  'RefundItemNumber' INTEGER NOT NULL,
  'ItemAmount' real NOT NULL,
  'RefundAmount' real NOT NULL,
  'DiscountAmount' real NOT NULL,
  'SalesAmount' real NOT NULL,
  'SalesAverage' real NOT NULL,
  'Gst' real NOT NULL,
  'CreateAt' TEXT NOT NULL,
  'CreateBy' TEXT NOT NULL,
  'MachineID' text NOT NULL
);

CREATE INDEX 'idx_tr_bid'
ON 'TakingRecord' (
  'BatchID'
);

CREATE INDEX 'idx_tr_et'
ON 'TakingRecord' (
  'EndTime'
);
";
            list.Add(updateScript);

            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddTable, "TakingDetail", "");
            // Mirrors the SQL Server detail table with SQLite types. PID is INTEGER PRIMARY KEY
            // AUTOINCREMENT, and the BatchId index is created in the same script.
            updateScript.script = @"
CREATE TABLE 'TakingDetail' (
  'PID' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
  'ID' INTEGER NOT NULL,
  'BatchId' INTEGER NOT NULL,
  'PayBy' TEXT NOT NULL,
  'CountedAmount' real NOT NULL,
  'RecordedAmount' real NOT NULL,
  'DifferenceAmount' real NOT NULL,
  'PaymentCount' real NOT NULL,
  'RefundCount' real NOT NULL,
  'RefundAmount' real NOT NULL,
  'CreateAt' TEXT NOT NULL,
  'CreateBy' TEXT NOT NULL
);

CREATE INDEX 'idx_td_bid'
ON 'TakingDetail' (
  'BatchId'
);
";
            list.Add(updateScript);

            updateScript = new UpdateDbScript(DBScriptTypeEnum.AddColumn,"OrderH","CrmSeq");
            // SQLite accepts NOT NULL on this added column only because the default 0 is non-null,
            // and existing OrderH rows read 0.
            updateScript.script = @"
ALTER table OrderH add COLUMN CrmSeq integer not NULL default 0;
";
            list.Add(updateScript);
            return list;
        }
    }
}
