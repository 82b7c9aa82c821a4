/*
 * Brings the database to version 100.20 with two scripts. The first adds IsDefault and
 * DefaultPriceKind to SubMenuLinkDetail, and the second seeds three sysparameter rows. Each change
 * is guarded by an IF NOT EXISTS check, so reruns change nothing.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00;

public class SqlMigrationV01_00_20 : ISqlMigration
{
    public decimal GetCurrentVersion()
    {
        return 100.20M;
    }
    public IList<string> GetSqlServerSql()
    {
        return new List<string>() { Initial1020(), Initial1020Step2() };
    }

    private string Initial1020()
    {
        return @"
IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SubMenuLinkDetail' AND [COLUMN_NAME] = 'IsDefault' ) 
BEGIN 
	ALTER TABLE [dbo].SubMenuLinkDetail add IsDefault bit not null default(0)
END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
				WHERE   [TABLE_NAME] = 'SubMenuLinkDetail' AND [COLUMN_NAME] = 'DefaultPriceKind' ) 
BEGIN 
	ALTER TABLE [dbo].SubMenuLinkDetail add DefaultPriceKind int not null default(0)
END;
  
";
    }

    /// <summary>
    /// The PrinterDevice UPDATE sits inside the SET_DEFAULT_FEEDLINE block. Both feed-line counts
    /// are therefore zeroed on every printer only on the run that inserts that parameter. Later
    /// runs find the row and leave untouched any feed lines set since then.
    /// </summary>
    private string Initial1020Step2()
    {
        return @"IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='DUETIME_POP_POSITION' and ParamType=10 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('DUETIME_POP_POSITION','0','',10,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='SET_DEFAULT_FEEDLINE' and ParamType=0 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('SET_DEFAULT_FEEDLINE','0','',0,'')
       UPDATE PrinterDevice SET FeedLinesBeforeCut=0, FeedLinesBeforePringJob=0
	END;


IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='QUARTZ_ACTIVE_RECORD' and ParamType=17 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('QUARTZ_ACTIVE_RECORD','','',17,'')
	END;
";
    }
}
