/*
 * Schema step for version 100.1104 that returns one script creating the TrackingSync and
 * TrackingSource tables and then adjusting the type of their DataId column. Both tables use a
 * clustered primary key on BuzId, count failures and keep a failure message. TrackingSync also
 * carries a RowsData payload and a commit status, and TrackingSource a sync status. Table checks
 * go through sysobjects, while the column type checks read sys.columns joined to sys.tables and
 * sys.types.
 */
namespace Ralvario.Quokka.Data.Repository.Migration;

using System.Collections.Generic;

public class SqlMigrationV01_00_11_04Tracking : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.1104m;
    }

    public IList<string> GetSqlServerSql()
    {
        return new List<string>()
        {
            InitTrackingSql()
        };
    }

    private string InitTrackingSql()
    {
        // The two ALTER COLUMN statements to NVARCHAR(4000) sit inside the TrackingSource creation
        // block, so they run only on the run that creates TrackingSource. The final two blocks
        // compare sys.columns.max_length, which counts bytes and so is twice the declared length
        // for nvarchar. Whenever the table has no nvarchar DataId of 4000 bytes, DataId is changed
        // to TEXT.
        var sql = @"
			if not exists(select * from sysobjects where id = object_id(N'[TrackingSync]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	
CREATE TABLE [dbo].[TrackingSync](
	[BuzId] [bigint] NOT NULL,
	[TableName] [nvarchar](128) NOT NULL,
	[TableId] [nvarchar](64) NOT NULL,
	[TableParentId] [nvarchar](64) NULL,
	[DataId] [nvarchar](4000) NULL,
	[DataParentId] [nvarchar](64) NULL,
	[OperateType] [smallint] NOT NULL,
	[OperateAt] [datetime] NOT NULL,
	[RowsData] [ntext] NULL,
	[CommitStatus] [smallint] NOT NULL DEFAULT(0),
	[CommitAt] [datetime] NULL,
	[FailCount] [int] NOT NULL DEFAULT(0),
	[FailMessage] [nvarchar](128) NULL,
	[CreateAt] [datetime] NOT NULL,
 CONSTRAINT [PK_TrackingSync] PRIMARY KEY CLUSTERED 
(
	[BuzId] ASC
)
)

end

if not exists(select * from sysobjects where id = object_id(N'[TrackingSource]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	
CREATE TABLE [dbo].[TrackingSource](
	[BuzId] [bigint] NOT NULL,
	[TableName] [nvarchar](128) NOT NULL,
	[TableId] [nvarchar](64) NOT NULL,
	[TableParentId] [nvarchar](64) NULL,
	[DataId] [nvarchar](4000) NULL,
	[DataParentId] [nvarchar](64) NULL,
	[OperateType] [smallint] NOT NULL,
	[OperateAt] [datetime] NOT NULL,
	[SyncStatus] [smallint] NOT NULL DEFAULT(0),
	[SyncAt] [datetime] NULL,
	[FailCount] [int] NOT NULL DEFAULT(0),
	[FailMessage] [nvarchar](128) NULL,
 CONSTRAINT [PK_TrackingSource] PRIMARY KEY CLUSTERED 
(
	[BuzId] ASC
)
)

-- to delete
ALTER TABLE TrackingSync ALTER COLUMN DataId NVARCHAR(4000)

ALTER TABLE TrackingSource ALTER COLUMN DataId NVARCHAR(4000)

end

if not exists (select sys.columns.*
from sys.columns, sys.tables, sys.types where sys.columns.object_id
= sys.tables.object_id
and sys.columns.system_type_id=sys.types.system_type_id and sys.tables.name='TrackingSource'
and sys.columns.name='DataId' and sys.types.name='nvarchar' and sys.columns.max_length=4000)
begin
ALTER TABLE TrackingSource ALTER COLUMN DataId TEXT
end

if not exists (select sys.columns.*
from sys.columns, sys.tables, sys.types where sys.columns.object_id
= sys.tables.object_id
and sys.columns.system_type_id=sys.types.system_type_id and sys.tables.name='TrackingSync'
and sys.columns.name='DataId' and sys.types.name='nvarchar' and sys.columns.max_length=4000)
begin
ALTER TABLE TrackingSync ALTER COLUMN DataId TEXT
end

";
        return sql;
    }
}
