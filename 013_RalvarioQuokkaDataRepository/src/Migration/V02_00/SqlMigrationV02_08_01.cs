/*
 * Creates the AccountPayRecv, AccountSales and AccountPayOrder tables, and adds OrderH.GuestId and
 * channelpaymentactivity.PayPurpose, once as guarded SQL Server batches and once as SQLite
 * scripts. The SQL Server list creates the three tables before the two column additions. The
 * SQLite list does the same but starts with AccountSales. Each table batch builds its indexes
 * inside the same existence check, so the indexes appear only when the table is newly created.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralvario.Quokka.Data.Service;
using System.Data.Common;
using System.Collections;

namespace Ralvario.Quokka.Data.Repository.Migration.V02_00
{
    public class SqlMigrationV02_08_01 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            return 208.05M;
        }

        public IList<string> GetSqlServerSql()
        {
            var rt = new List<string>();
            // AccountPayRecv stores money in mixed types: PaidAmount and SpecialCharge are
            // float(53), while Surcharge and Tips are decimal(20,2). Every NOT NULL column except
            // GuestId defaults to 0, so inserts must supply GuestId. LOCK_ESCALATION = TABLE keeps
            // the SQL Server setting of escalating row or page locks to the whole table.
            var t = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[AccountPayRecv]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
		CREATE TABLE [dbo].[AccountPayRecv] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderNo] nvarchar(50)   NULL,
  [GuestId] bigint  NOT NULL,
  [AccountDate] datetime  NULL,
  [PaidAmount] float(53)  NULL,
  [Payby] nvarchar(25)   NULL,
  [OpName] nvarchar(32)   NULL,
  [MachineID] nvarchar(50)   NULL,
  [Notes] nvarchar(50)   NULL,
  [Surcharge] decimal(20,2) DEFAULT ((0)) NOT NULL,
  [Tips] decimal(20,2) DEFAULT ((0)) NOT NULL,
  [PaymentFlag] int DEFAULT ((0)) NOT NULL,
  [RelatedRecvID] int DEFAULT ((0)) NOT NULL,
  [PaymentActivityBuzId] nvarchar(30)   NULL,
  [SpecialCharge] float(53) DEFAULT ((0)) NOT NULL,
  CONSTRAINT [PK_AccountPayRecv_PId_SS] PRIMARY KEY CLUSTERED ([PId])
WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)  
ON [PRIMARY]
)  



ALTER TABLE [dbo].[AccountPayRecv] SET (LOCK_ESCALATION = TABLE)


CREATE NONCLUSTERED INDEX [idx_ac_p_or]
ON [dbo].[AccountPayRecv] (
  [OrderNo] ASC
)
	END
";
            rt.Add(t);

            // AccountSales fills CreatedAt and UpdatedAt from getdate() when they are omitted. Its
            // other NOT NULL columns have no default and must be given: order number, both
            // amounts, Credit, operator, machine, guest id and guest name. Both of its indexes are
            // descending.
            t = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[AccountSales]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[AccountSales] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [OrderNo] nvarchar(50)   NOT NULL,
  [SalesAmount] decimal(20,2)  NOT NULL,
  [Credit] bit  NOT NULL,
  [OpName] varchar(50)   NOT NULL,
  [MachineID] varchar(50)   NOT NULL,
  [CreatedAt] datetime DEFAULT (getdate()) NOT NULL,
  [PaidAmount] decimal(20,2)  NOT NULL,
  [GuestId] bigint  NOT NULL,
  [GuestName] nvarchar(255)   NOT NULL,
  [UpdatedAt] datetime DEFAULT (getdate()) NOT NULL,
  [UpdatedBy] nvarchar(255)   NULL,
  [Notes] nvarchar(255)   NULL,
  CONSTRAINT [PK__AccountS__C57755402C496DC0] PRIMARY KEY CLUSTERED ([PId])
WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)  
ON [PRIMARY]
)  


ALTER TABLE [dbo].[AccountSales] SET (LOCK_ESCALATION = TABLE)


CREATE NONCLUSTERED INDEX [idx_ac_sel_or]
ON [dbo].[AccountSales] (
  [OrderNo] DESC
)


CREATE NONCLUSTERED INDEX [idx_ac_sel_cr]
ON [dbo].[AccountSales] (
  [Credit] DESC
)
	END
";
            rt.Add(t);

            // AccountPayOrder indexes both AccountPayOrderNo and GuestId. Status is NOT NULL
            // without a default, so every insert must set it.
            t = @"
if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[AccountPayOrder]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
begin
CREATE TABLE [dbo].[AccountPayOrder] (
  [PId] bigint  IDENTITY(1,1) NOT NULL,
  [GuestId] bigint  NOT NULL,
  [AccountPayOrderNo] nvarchar(50)   NULL,
  [OrderDate] datetime  NULL,
  [Amount] float(53)  NULL,
  [Payby] nvarchar(25)   NULL,
  [ChangeAmount] float(53)  NULL,
  [RoundingAmount] float(53)  NULL,
  [PaidAmount] float(53)  NULL,
  [OrderPaidAmount] float(53)  NULL,
  [Status] int NOT NULL,
  [PayDate] datetime  NULL,
  [OpName] nvarchar(32)   NULL,
  [MachineID] nvarchar(50)   NULL,
  [Notes] nvarchar(50)   NULL,
  [Surcharge] decimal(20,2) DEFAULT ((0)) NOT NULL,
  [Tips] decimal(20,2) DEFAULT ((0)) NOT NULL,
  [SpecialCharge] float(53) DEFAULT ((0)) NOT NULL,
  CONSTRAINT [PK_AccountPayOrder_PId_SS] PRIMARY KEY CLUSTERED ([PId])
WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)  
ON [PRIMARY]
)  


ALTER TABLE [dbo].[AccountPayOrder] SET (LOCK_ESCALATION = TABLE)


CREATE NONCLUSTERED INDEX [idx_acp_p_or]
ON [dbo].[AccountPayOrder] (
  [AccountPayOrderNo] ASC
)

CREATE NONCLUSTERED INDEX [idx_acp_p_gid]
ON [dbo].[AccountPayOrder] (
  [GuestId] ASC
)
	END
";
            rt.Add(t);

            // GuestId is added as nullable, so orders that existed before the migration keep NULL
            // instead of a guest.
            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'OrderH' AND [COLUMN_NAME] = 'GuestId'  ) 
BEGIN 
ALTER TABLE [dbo].[OrderH] ADD [GuestId] bigint NULL 
END;
";
            rt.Add(t);

            // PayPurpose is NOT NULL with DEFAULT 0, which fills existing rows with 0 so the
            // constraint holds when the column is added.
            t = @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'channelpaymentactivity' AND [COLUMN_NAME] = 'PayPurpose'  ) 
BEGIN 
ALTER TABLE [dbo].[channelpaymentactivity] ADD [PayPurpose] int NOT NULL DEFAULT 0 
END;
";
            rt.Add(t);



            return rt;
        }

        public IList<UpdateDbScript> GetSqliteSql()
        {
            var rt = new List<UpdateDbScript>();

            // SQLite stores datetime as text, bit as integer and decimal or float as real. Size
            // arguments such as (20,2) are accepted but not enforced. The getdate() defaults are
            // not carried over, so inserts must supply CreatedAt and UpdatedAt.
            var t = new UpdateDbScript(DBScriptTypeEnum.AddTable, "AccountSales", "");
            t.script = @"
CREATE TABLE 'AccountSales' (
  'PId' integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  'OrderNo' text(50) NOT NULL,
  'SalesAmount' real(20,2) NOT NULL,
  'Credit' integer NOT NULL,
  'OpName' text(50) NOT NULL,
  'MachineID' text(50) NOT NULL,
  'CreatedAt' text NOT NULL,
  'PaidAmount' real(20,2) NOT NULL,
  'GuestId' integer NOT NULL,
  'GuestName' text(255) NOT NULL,
  'UpdatedAt' text NOT NULL,
  'UpdatedBy' text(50),
  'Notes' text(50)
);

CREATE INDEX 'idx_ac_sel_cr'
ON 'AccountSales' (
  'Credit' DESC
);

CREATE INDEX 'idx_ac_sel_or'
ON 'AccountSales' (
  'OrderNo' DESC
);
";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddTable, "AccountPayRecv", "");
            // Surcharge, Tips, PaymentFlag, RelatedRecvID and SpecialCharge are NOT NULL but have
            // no default here, unlike the SQL Server table, so SQLite inserts must set them.
            t.script = @"


CREATE TABLE 'AccountPayRecv' (
  'PId' integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  'OrderNo' text(50),
  'GuestId' integer NOT NULL,
  'AccountDate' text,
  'PaidAmount' real(53),
  'Payby' text(25),
  'OpName' text(32),
  'MachineID' text(50),
  'Notes' text(50),
  'Surcharge' real(20,2) NOT NULL,
  'Tips' real(20,2) NOT NULL,
  'PaymentFlag' integer NOT NULL,
  'RelatedRecvID' integer NOT NULL,
  'PaymentActivityBuzId' text(30),
  'SpecialCharge' real(53) NOT NULL
);

CREATE INDEX 'idx_ac_p_or'
ON 'AccountPayRecv' (
  'OrderNo' ASC
);


";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddTable, "AccountPayOrder", "");
            // Here only Surcharge, Tips and SpecialCharge are NOT NULL; GuestId and Status are
            // nullable. The indexes use idx_aco_ names, while the SQL Server ones use idx_acp_.
            t.script = @"

CREATE TABLE 'AccountPayOrder' (
  'PId' integer NOT NULL PRIMARY KEY AUTOINCREMENT,
  'GuestId' integer,
  'AccountPayOrderNo' text(50),
  'OrderDate' text,
  'Amount' real(53),
  'Payby' real(53),
  'ChangeAmount' real(53),
  'RoundingAmount' real(53),
  'PaidAmount' real(53),
  'OrderPaidAmount' real(53),
  'Status' integer,
  'PayDate' text,
  'OpName' text(32),
  'MachineID' text(50),
  'Notes' text(50),
  'Surcharge' real(20,2) NOT NULL,
  'Tips' real(20,2) NOT NULL,
  'SpecialCharge' real(53) NOT NULL
);

CREATE INDEX 'idx_aco_p_or'
ON 'AccountPayOrder' (
  'AccountPayOrderNo' ASC
);

CREATE INDEX 'idx_aco_p_gid'
ON 'AccountPayOrder' (
  'GuestId' ASC
);


";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "OrderH", "GuestId");
            t.script = @"

ALTER table OrderH add COLUMN GuestId integer NULL ;


";
            rt.Add(t);

            t = new UpdateDbScript(DBScriptTypeEnum.AddColumn, "channelpaymentactivity", "PayPurpose");
            // SQLite accepts NOT NULL on an added column only with a non-null default, which
            // DEFAULT 0 supplies.
            t.script = @"

ALTER table channelpaymentactivity add COLUMN PayPurpose integer NOT NULL DEFAULT 0 ;


";
            rt.Add(t);

            return rt;
        }
    }
}
