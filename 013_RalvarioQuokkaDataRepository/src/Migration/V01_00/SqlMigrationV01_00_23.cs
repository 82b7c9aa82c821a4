/*
 * Supplies one schema-migration step, tagged with the decimal version 100.23, that seeds eight
 * empty rows into sysparameter: four codes with ParamType 15 and four with ParamType 16. Callers
 * pick the script for their engine through GetSqlServerSql or GetMySqlSql, and each returns a
 * one-element list holding the whole batch as a single string. Both scripts guard every insert
 * with a NOT EXISTS check on code and type, so running the step again leaves existing rows
 * untouched.
 */
using System.Collections.Generic;

namespace Ralvario.Quokka.Data.Repository.Migration.V01_00
{
    using Ralvario.Quokka.Data.Repository.Migration;
    public class SqlMigrationV01_00_23 : ISqlMigration
    {
        public decimal GetCurrentVersion()
        {
            // This is a decimal literal, so 100.23 is held exactly rather than as a binary
            // floating-point approximation.
            return 100.23m;
        }

        /// <summary>
        /// The list holds one entry: the whole T-SQL text built by Initial1023, with all eight
        /// guarded inserts in it.
        /// </summary>
        public IList<string> GetSqlServerSql()
        {
            return new List<string>()
            {
                Initial1023()
            };
        }

        public IList<string> GetMySqlSql()
        {
            return new List<string>()
            {
                InitialMysql1023()
            };
        }


        /// <summary>
        /// Each IF NOT EXISTS block matches on ParamCode and ParamType together, so the guard works
        /// per pair. If CRM_MEMBER_IMAGE1_CODE already exists with ParamType 15, the block is
        /// skipped. If that code exists only with another type, a second row with type 15 is
        /// inserted. New rows get empty ParamValue, ParamValueEx and Notes.
        /// </summary>
        private string Initial1023()
        {
            // SELECT TOP 1 1 only tests whether a matching row is present, and the semicolon after
            // each END separates the blocks inside the one batch.
            var sql = @"
    IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE1_CODE' and ParamType=15 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_MEMBER_IMAGE1_CODE','','',15,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE2_CODE' and ParamType=15 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_MEMBER_IMAGE2_CODE','','',15,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE3_CODE' and ParamType=15 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_MEMBER_IMAGE3_CODE','','',15,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE4_CODE' and ParamType=15 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_MEMBER_IMAGE4_CODE','','',15,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE1_CODE' and ParamType=16 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_JOIN_MEMBER_IMAGE1_CODE','','',16,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE2_CODE' and ParamType=16 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_JOIN_MEMBER_IMAGE2_CODE','','',16,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE3_CODE' and ParamType=16 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_JOIN_MEMBER_IMAGE3_CODE','','',16,'')
	END;

IF NOT EXISTS ( SELECT TOP 1 1 FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE4_CODE' and ParamType=16 ) 
	BEGIN 
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		values('CRM_JOIN_MEMBER_IMAGE4_CODE','','',16,'')
	END;
";
            return sql;
        }

        /// <summary>
        /// MySQL allows IF blocks only inside stored programs, so the same guard is written as
        /// INSERT ... SELECT FROM DUAL WHERE NOT EXISTS. The SELECT yields one row to insert when
        /// no matching code and type exist, and zero rows otherwise. The codes, types and empty
        /// values match Initial1023 entry for entry, so both must be edited together to keep the
        /// two engines in step.
        /// </summary>
        private string InitialMysql1023()
        {
            var sql = @"
		insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_MEMBER_IMAGE1_CODE','','',15,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE1_CODE' and ParamType=15);
	
	insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_MEMBER_IMAGE2_CODE','','',15,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE2_CODE' and ParamType=15);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_MEMBER_IMAGE3_CODE','','',15,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE3_CODE' and ParamType=15);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_MEMBER_IMAGE4_CODE','','',15,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_MEMBER_IMAGE4_CODE' and ParamType=15);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_JOIN_MEMBER_IMAGE1_CODE','','',16,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE1_CODE' and ParamType=16);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_JOIN_MEMBER_IMAGE2_CODE','','',16,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE2_CODE' and ParamType=16);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_JOIN_MEMBER_IMAGE3_CODE','','',16,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE3_CODE' and ParamType=16);

insert into sysparameter(ParamCode,ParamValue,ParamValueEx,ParamType,Notes)
		SELECT 'CRM_JOIN_MEMBER_IMAGE4_CODE','','',16,'' FROM DUAL
		WHERE NOT EXISTS(SELECT * FROM sysparameter WHERE ParamCode='CRM_JOIN_MEMBER_IMAGE4_CODE' and ParamType=16);
";
            return sql;
        }

    }
}
