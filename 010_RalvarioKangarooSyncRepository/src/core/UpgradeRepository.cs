/*
 * Brings a SQL Server database up to the schema this service uses. InitialDB runs a script that
 * creates the sysparameter, trackingresource and trackingevent tables when they are missing, and
 * widens sysparameter.ParamValue to 512 characters. It does nothing when settings are absent or
 * the configured database type is not SQL Server.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Enums;
using Ralvario.Kangaroo.Sync.Service.Domain;
using Ralvario.Kangaroo.Sync.Service.Domain.Repository;


namespace Ralvario.Kangaroo.Sync.Repository.core
{
    public class UpgradeRepository : IUpgradeRepository
    {
        private IDbConnection GetDbConnection()
        {
            // Each call returns a new, unopened SqlConnection built from
            // StaticConfig.Settings.ConnectionString. Dapper's Execute opens it when needed.
            return new System.Data.SqlClient.SqlConnection(StaticConfig.Settings.ConnectionString);
        }

        public void InitialDB()
        {
            if (StaticConfig.Settings == null || StaticConfig.Settings.DatabaseType != DatabaseTypeEnum.SqlServer)
                return;
            // Scripts run in list order, each on its own connection, so a script appended later
            // runs after the earlier ones.
            List<string> preSqlCheck = new List<string>();
            preSqlCheck.Add(InitialFirstSQL());
            foreach (var sql in preSqlCheck)
            {
                using (var connection = GetDbConnection())
                {
                    connection.Execute(sql);
                }
            }
        }

        private string InitialFirstSQL()
        {
            // Every block checks for existence first, so running the script on an up-to-date
            // database changes nothing. The ParamValue step alters the column only when its prec
            // in syscolumns is below 512, so a column declared as NVARCHAR(256) is widened.
            string sql = @"
                if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[sysparameter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
	CREATE TABLE [dbo].[sysparameter](
		[ParamCode] [nvarchar](50) not null,
		[ParamValue] [nvarchar](512) NULL,
		[ParamValueEx] [nvarchar](50) NULL,
		[ParamType] [int] NOT NULL DEFAULT(0),
		[Notes] [nvarchar](50) NULL,
		[OrderIndex] [int] NOT NULL DEFAULT(0),
		 CONSTRAINT [IX_sysparameter_paramcode] UNIQUE NONCLUSTERED 
		(
			[ParamCode] ASC
		)
	)
end


IF EXISTS (SELECT SC.*
	FROM sysobjects SO INNER JOIN syscolumns SC ON SO.id = SC.id
	LEFT JOIN syscomments SM ON SC.cdefault = SM.id
	WHERE SO.xtype = 'U' 
	and SO.name='sysparameter' and SC.name='ParamValue' and SC.prec<512)
	begin
		ALTER TABLE[dbo].[sysparameter] ALTER COLUMN ParamValue NVARCHAR(512) NULL
end

if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[trackingresource]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
    CREATE TABLE [trackingresource](
 [BuzId] [bigint] NULL,
 [ResourceName] [nvarchar](50) NULL,
 [ResourceType] [int] NULL,
 [ResourceLabel] [nvarchar](50) NULL,
 [AutoCreate] [bit] NULL DEFAULT (0),
 [IpAddress] [nvarchar](50) NULL,
 [IsDeleted] [bit] NOT NULL  DEFAULT (0),
 [LastTrackingResult] [decimal](20, 2) NULL  DEFAULT (0),
 [LastTrackingAt] [datetime] NULL,
 [CreateAt] [datetime] NOT NULL
)
end


if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[trackingevent]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
  CREATE TABLE [dbo].[trackingevent](
 [BuzId] [bigint] NOT NULL,
 [ResourceBuzId] [bigint] NOT NULL,
 [EventType] [int] NOT NULL DEFAULT (0),
 [TrackingResult] [decimal](20, 2) NOT NULL DEFAULT (0),
 [EventStatus] [nvarchar](50) NOT NULL,
 [CreateAt] [datetime] NOT NULL
)
end
";
            return sql;
        }
    }
}
